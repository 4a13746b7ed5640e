/*
 * When the player enters this trigger, the camera tweens to campos and a new Y orbit angle while
 * the current X angle is kept. The cable accelerator then gets a new multiplier and pointer
 * position and recalculates, and the in-game run speed is set.
 */
using DG.Tweening;
using UnityEngine;

public class camanglechanger : MonoBehaviour
{
    public playgame playgame;

    public float time = 0.5f;

    public ingame_cable ingame_cable;
    public accelerate_cable accelerate_cable;
    public GameObject pointer;



    public setcam setcam;
    public Vector3 campos;
    public float COFAngleY;

    public float multiplier;
    public float RUNSPEED_ingame;

    public Sequence S;

    public virtual void OnTriggerEnter(Collider other)
    {
        if (other.gameObject == playgame.playercontroller.player)
        {
            setcam.createtween(campos, time, COFAngleY, setcam.COFAngleX);
            setcam.S.Play();
            accelerate_cable.M = multiplier;
            // M and P are both written before recalc runs, so the recalculation sees the new
            // values.
            accelerate_cable.P = pointer.transform.localPosition;
            accelerate_cable.recalc();
            ingame_cable.setspeed(RUNSPEED_ingame);
        }
    }
}
