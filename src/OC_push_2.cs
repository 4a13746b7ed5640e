/*
 * Spring pad like OC_push_1, but it fires on physical collision instead of a trigger. It also
 * reads the player and writes VEL_PUSH through its own playercontroller field; playgame is
 * declared but never read here. Start records the relaxed plateau position and spring scale, then
 * winds down over two seconds. A hit snaps both back in 0.1 s, eases the push to zero over
 * duration, then rewinds after a one-second pause.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class OC_push_2 : MonoBehaviour
{
    public playgame playgame;

    public GameObject pointer;
    public float multiplier = 1;
    public GameObject spring;

    public float duration = 1;
    public float winduptime = 0.1f;

    public GameObject obj_plateau, obj_spring;
    Vector3 position_obj_plateau, scale_obj_spring;

    /// <summary>
    /// Must be assigned separately, since the collision check and the velocity write both go
    /// through it.
    /// </summary>
    public playercontroller playercontroller;

    void Start()
    {
        position_obj_plateau = obj_plateau.transform.localPosition;
        scale_obj_spring = obj_spring.transform.localScale;
        wind(2);
    }

    private void OnCollisionEnter(Collision other)
    {
        if (other.gameObject == playercontroller.player)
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
            // With duration 1, a frame at 0.25 s gives three quarters of the scaled pointer
            // offset.
            playercontroller.VEL_PUSH = Vector3.Lerp(Vector3.Scale(pointer.transform.localPosition, new Vector3(multiplier, multiplier, multiplier)), new Vector3(0, 0, 0), t);
            yield return null;
        }
    }


    void wind(float t)
    {
        DOTween.Sequence().
        Append(obj_plateau.transform.DOLocalMove(new Vector3(position_obj_plateau.x, 0.25f, position_obj_plateau.z), t));
        DOTween.Sequence().
        Append(obj_spring.transform.DOScale(new Vector3(scale_obj_spring.x, scale_obj_spring.y * 0.25f, scale_obj_spring.z), t));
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
                // Re-arms the pad only after the restore tween and the interval complete.
                wind(2);
            });
    }



    void shoot()
    {
        StartCoroutine(Push(duration));
    }
}
