/*
 * Compresses a spring platform at start; each release restores its rest pose, then recompresses it
 * a second later.
 */
using UnityEngine;
using DG.Tweening;

public class spring : MonoBehaviour
{
    public GameObject obj_plateau, obj_spring;
    Vector3 position_obj_plateau;
    Vector3 scale_obj_spring;
    void Start()
    {
        // The rest pose is captured first; wind and release both derive their targets from it.
        position_obj_plateau = obj_plateau.transform.localPosition;
        scale_obj_spring = obj_spring.transform.localScale;
        wind(2f);
    }

    public void wind(float t)
    {
        DOTween.Sequence().Append(obj_plateau.transform.DOLocalMove(new Vector3(position_obj_plateau.x,0.25f, position_obj_plateau.z), t));
        // Example: a rest y scale of 2 compresses to 0.5.
        DOTween.Sequence().Append(obj_spring.transform.DOScale(new Vector3(scale_obj_spring.x, scale_obj_spring.y * 0.25f, scale_obj_spring.z), t));
    }

    public void release(float t)
    {
        DOTween.Sequence().Append(obj_plateau.transform.DOLocalMove(new Vector3(position_obj_plateau.x, position_obj_plateau.y, position_obj_plateau.z), t));
        // The rewind fires after t plus one second.
        DOTween.Sequence().Append(obj_spring.transform.DOScale(new Vector3(scale_obj_spring.x, scale_obj_spring.y, scale_obj_spring.z), t)).AppendInterval(1).OnComplete(() => wind(2f));
    }
}
