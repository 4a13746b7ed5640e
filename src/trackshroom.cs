/*
 * Launches the player off a mushroom on contact: finish hidden, joystick frozen, rotation freed, a
 * fading random push applied, then track restarts the run after wait seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class trackshroom : MonoBehaviour
{
    [SerializeField] GameObject shroom;
    public track track;
    public float shake = 0.2f;
    public Vector3 force;
    public float minblast = 5f, maxblast = 10f;
    public float wait = 3f;

    void OnCollisionEnter(Collision other)
    {
        if(other.gameObject == track.playgame.playercontroller.player)
            {
                // track.hit allows one launch until restart clears it.
                if(!track.hit)
                {
                    track.ingame.playgame.finishplaygame.transform.gameObject.SetActive(false);
                    track.freezeJS(true);
                    track.hit = true;
                    track.playerrestraints_none();
                    StartCoroutine(ranblast(0.5f));
                    track.playgame.playercontroller.make_player_x("fly", "trackshroom");
                    DOTween.Sequence().AppendInterval(wait).OnComplete(() => track.restart());
                }
            }
    }

    public IEnumerator ranblast(float duration)
    {
        float currentTime = 0;
        float t = 0f;
        while (currentTime < duration)
            {
            currentTime += Time.deltaTime;
            t = currentTime / duration;
            // A new random vector is drawn each frame and lerped toward zero by t; with zero force
            // and defaults each axis is 5 to 10, halved at t 0.5, with x and z given random signs.
            track.playgame.playercontroller.VEL_PUSH = Vector3.Lerp(new Vector3(Random.Range(force.x + minblast, force.x + maxblast) * ran(), Random.Range(force.y + minblast, force.y + maxblast), Random.Range(force.z + minblast, force.z + maxblast) * ran()), new Vector3(0, 0, 0), t); 
            yield return null;
            }
        }

        int ran()
        {
            // Integer Range excludes 2, giving -1 or 1.
            return Random.Range(0, 2) * 2 - 1;
        }
}
