/*
 * Handles the player hitting an obstacle. bump freezes the joystick, unlocks the rigidbody's
 * rotation and plays the fly animation. After wait seconds, restart puts the player back at the
 * section start, locks rotation again and replays the section camera. ranblast fades a random push
 * to zero.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class obstacles : MonoBehaviour
{
    public playgame playgame;
    public ingame ingame;
    public float minblast = 5f, maxblast = 10f, wait = 3f;
    public Vector3 force = new Vector3(-5, 0, 0);

    public virtual void bump()
    {
        freezeJS(true);
        playerrestraints_none();

        playgame.playercontroller.make_player_x("fly", "obstacles");

        // OnComplete belongs to the whole sequence, which holds only the interval, so restart runs
        // wait seconds after the hit.
        DOTween.Sequence()
            .AppendInterval(wait).OnComplete(() =>
        {
            restart();
        })
            ;
    }

    public virtual void restart()
    {
        freezeJS(false);

        playgame.playercontroller.player.transform.position = ingame.startpoint.transform.position;
        playerrestraints_default();

        playgame.playercontroller.make_player_x(playgame.playercontroller.ingame_idle, "obstacles");
        ingame.setcam.camtogame("---obstacles");
    }

    public void freezeJS(bool b)
    {
        playgame.playercontroller.freezejoystick = b;
    }

    public void playerrestraints_none()
    {
        playgame.playercontroller.player.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
    }

    public void playerrestraints_default()
    {
        playgame.playercontroller.player.transform.rotation = Quaternion.identity;
        playgame.playercontroller.player.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation;
    }

    public IEnumerator ranblast(float duration)
    {
        float currentTime = 0;
        float t = 0;
        while (currentTime < duration)
        {
            currentTime += Time.deltaTime;
            t = (currentTime) / duration;

            // Each frame picks a new random push and blends it toward zero by t, so the push
            // shrinks as currentTime nears duration. For example, with force.x = -5, minblast 5
            // and maxblast 10, x starts between 0 and 5 with a random sign.
            playgame.playercontroller.VEL_PUSH = Vector3.Lerp(new Vector3(
                (Random.Range(force.x + minblast, force.x + maxblast)) * ran(),
                Random.Range(force.y + minblast, force.y + maxblast),
                (Random.Range(force.z + minblast, force.z + maxblast) * ran())
                )
                ,new Vector3(0,0,0)
                , t);

            yield return null;
        }
    }

    int ran()
    {
        // Returns -1 or 1: the integer Random.Range(0, 2) gives 0 or 1, which is then doubled and
        // shifted down by one.
        return (Random.Range(0, 2) * 2) - 1;
    }
}
