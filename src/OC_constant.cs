/*
 * Pushes the player at a constant velocity while they touch this object during play. On collision
 * with the player while playgame.on is true, it sets the player controller's VEL_CONSTANT to the
 * pointer child's local offset times multiplier. On separation, it raises the controller's clear
 * flag. The touching flag records contact, but both cases of Update's switch are empty. Cons eases
 * that velocity to zero over a duration, but this class never starts it.
 */
using UnityEngine;
using System.Collections;

public class OC_constant : MonoBehaviour
{
    public playgame playgame;

    public GameObject pointer;
    public float multiplier = 1;

    public bool touching;

    void Start()
    {

    }

    void Update()
    {
        if (touching == true)
        {
            switch (playgame.on)
            {
                case true:
                    break;

                case false:
                    break;

                default:
                    break;
            }
        }
    }

    private void OnCollisionEnter(Collision other)
    {
        if (other.gameObject == playgame.playercontroller.player)
        {
            switch (playgame.on)
            {
                case true:
                    touching = true;
                    // Set once on contact rather than every frame, e.g. pointer at (0,0,2) with
                    // multiplier 3 gives (0,0,6).
                    playgame.playercontroller.VEL_CONSTANT = Vector3.Scale(pointer.transform.localPosition, new Vector3(multiplier, multiplier, multiplier));
                    break;

                case false:
                    break;

                default:
                    break;
            }
        }
    }
    private void OnCollisionExit(Collision other)
    {
        if (other.gameObject == playgame.playercontroller.player)
        {
            touching = false;
            // Clearing goes through a flag on the controller rather than zeroing VEL_CONSTANT
            // here.
            playgame.playercontroller.clear_VEL_CONSTANT = true;
        }
    }


    public IEnumerator Cons(float duration)
    {
        float currentTime = 0f;
        float t = 0f;

        while (currentTime < duration)
        {
            currentTime += Time.deltaTime;
            t = currentTime / duration;
            // Vector3.Lerp clamps t, so an overshooting last frame still lands exactly on zero. A
            // duration of zero or less skips the loop.
            playgame.playercontroller.VEL_CONSTANT = Vector3.Lerp(Vector3.Scale(pointer.transform.localPosition, new Vector3(multiplier, multiplier, multiplier)), new Vector3(0, 0, 0), t);
            yield return null;
        }
    }
}
