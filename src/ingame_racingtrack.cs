/*
 * Racing section that keeps its accelerator object hidden until the player enters the trigger.
 * Nothing in this class hides it again.
 */
using UnityEngine;

public class ingame_racingtrack : ingame
{
    public GameObject GOaccelerate;

    public override void Start()
    {
        base.Start();
        GOaccelerate.SetActive(false);
    }

    public override void OnTriggerEnter(Collider other)
    {
        base.OnTriggerEnter(other);
        if (other.gameObject == playgame.playercontroller.player)
        {
            GOaccelerate.SetActive(true);
        }
    }
}
