/*
 * Wind zone that shows its particles only near the player and pushes the player on entry. Each
 * frame, Update compares the distance to the player with proximitydistance and then stops or plays
 * every particle system under each parent. Entering the trigger starts Wind, which eases
 * playgame's VEL_PUSH from the pointer's scaled local offset to zero over duration.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class OC_wind : MonoBehaviour
{
    public playgame playgame;

    public float multiplier = 1f;
    public float duration = 1f;

    public float proximitydistance = 20;
    public GameObject[] particleparents;
    ParticleSystem[] childrenParticleSytems;

    public GameObject pointer;

    bool onoff;
    void Start()
    {
    }

    void Update()
    {
        // Only a distance strictly greater than proximitydistance counts as far; exactly 20 with
        // the default still plays.
        if (Vector3.Distance(transform.position, playgame.playercontroller.player.transform.position) > proximitydistance)
        {
            if (particleparents.Length > 0)
            {
                foreach (GameObject pp in particleparents){
                    // Collected again each frame for each parent, so the field ends up holding
                    // only the last parent's systems.
                    childrenParticleSytems = pp.GetComponentsInChildren<ParticleSystem>();

                    foreach (ParticleSystem p in childrenParticleSytems)
                    {
                        p.Stop();
                    }
                }
            }
        }
        else
        {
            if (particleparents.Length > 0)
            {
                foreach (GameObject pp in particleparents){
                    childrenParticleSytems = pp.GetComponentsInChildren<ParticleSystem>();
                    foreach (ParticleSystem p in childrenParticleSytems)
                    {
                        p.Play();
                    }
                }
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject == playgame.playercontroller.player)
        {
            // Re-entering before a run ends starts another coroutine, and both write VEL_PUSH
            // every frame.
            StartCoroutine(Wind(duration));
        }
    }


    public IEnumerator Wind(float duration)
    {
        float currentTime = 0f;
        float t = 0f;

        while (currentTime < duration)
        {
            currentTime += Time.deltaTime;
            t = currentTime / duration;
            // Lerp clamps t, so the last frame writes zero even if currentTime overshoots.
            playgame.playercontroller.VEL_PUSH = Vector3.Lerp(Vector3.Scale(pointer.transform.localPosition, new Vector3(multiplier, multiplier, multiplier)), new Vector3(0, 0, 0), t);
            yield return null;
        }
    }
}
