/*
 * Cable section. Entering also switches on the accelerator object, leaving pauses the ski sound,
 * and finish switches the accelerator off again. restart sets the accelerator's M back to its
 * configured multiplier, which undoes any value set by camanglechanger, and then restarts it.
 */
using UnityEngine;

public class ingame_cable : ingame
{
    public accelerate_cable accelerate_cable;
    public GameObject GOaccelerate;

    // Start is called before the first frame update
    public override void Start()
    {
        base.Start();
    }

    public override void OnTriggerEnter(Collider other)
    {
        base.OnTriggerEnter(other);
        if (other.gameObject == playgame.playercontroller.player)
        {
            // The accelerator object is only switched on here; finish is what switches it off.
            GOaccelerate.SetActive(true);
        }
    }

    public override void OnTriggerExit(Collider other)
    {
        base.OnTriggerExit(other);
        if (other.gameObject == playgame.playercontroller.player)
        {
            playgame.playercontroller.main.Audio.pause_effect(playgame.playercontroller.main.Audio.ski);
        }

    }

    public override void restart()
    {
        base.restart();

        accelerate_cable.M = accelerate_cable.multiplier;
        accelerate_cable.restart();
    }

    public override void finish()
    {
        base.finish();
        GOaccelerate.SetActive(false);

        playgame.playercontroller.ingame_walk = "walk";
        playgame.playercontroller.ingame_idle = "idle";
    }
}
