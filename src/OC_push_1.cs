/*
 * Spring pad that launches the player when they enter its trigger. release snaps the plateau and
 * spring back to their recorded pose in 0.1 s, and Push eases VEL_PUSH on playgame's player
 * controller from the pointer's scaled local offset down to zero over duration. After each
 * release, the pad waits one second, then rewinds over two seconds.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class OC_push_1 : MonoBehaviour
{
    public playgame playgame;

    public GameObject pointer;
    public float multiplier = 1;
    public GameObject spring;

    public float duration = 1;
    public float winduptime = 0.1f;

    public GameObject obj_plateau, obj_spring;
    Vector3 position_obj_plateau, scale_obj_spring;

    void Start()
    {
        // Captured before the first wind moves anything, so these values describe the relaxed pose
        // that both wind and release aim from.
        position_obj_plateau = obj_plateau.transform.localPosition;
        scale_obj_spring = obj_spring.transform.localScale;
        wind(2);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject == playgame.playercontroller.player)
        {
            release(0.1f);
            shoot();
        }
    }

    public IEnumerator Push(float duration)
    {
        float currentTime = 0f;
        float t = 0f;

        while (currentTime < duration)
        {
            currentTime += Time.deltaTime;
            t = currentTime / duration;
            // At t = 0.5 the push is half the scaled offset; Lerp clamping makes the final frame
            // exactly zero.
            playgame.playercontroller.VEL_PUSH = Vector3.Lerp(Vector3.Scale(pointer.transform.localPosition, new Vector3(multiplier, multiplier, multiplier)), new Vector3(0, 0, 0), t);
            yield return null;
        }
    }


    void wind(float t)
    {
        DOTween.Sequence().
        Append(obj_plateau.transform.DOLocalMove(new Vector3(position_obj_plateau.x, 0.25f, position_obj_plateau.z), t));
        DOTween.Sequence()
            .Append(obj_spring.transform.DOScale(new Vector3(scale_obj_spring.x, scale_obj_spring.y * 0.25f, scale_obj_spring.z), t));
    }

    void release(float t)
    {
        DOTween.Sequence().
        Append(obj_plateau.transform.DOLocalMove(new Vector3(position_obj_plateau.x, position_obj_plateau.y, position_obj_plateau.z), t));
        DOTween.Sequence()
            .Append(obj_spring.transform.DOScale(new Vector3(scale_obj_spring.x, scale_obj_spring.y, scale_obj_spring.z), t))
            .AppendInterval(1)
            .OnComplete(() =>
            {
                wind(2);
            });
    }



    void shoot()
    {
        StartCoroutine(Push(duration));
    }

}
