/*
 * River current zone built on accelerate. Entering turns on fog at density 0.02, calls
 * showhide2(true) on ingame_river and sets both walk and idle animations to swim. Exit only turns
 * fog off and leaves the animations and showhide2 state as entry set them. Start, Update and
 * restart only forward to the base class.
 */
using UnityEngine;

public class accelerate_river : accelerate
{
    public ingame_river ingame_river;

    public override void Start()
    {
        base.Start();
    }
    public override void Update()
    {
        base.Update();
    }
    public override void OnTriggerEnter(Collider other)
    {
        base.OnTriggerEnter(other);
        if (other.gameObject == playgame.playercontroller.player)
        {
            enter();
        }
    }
    public override void OnTriggerExit(Collider other)
    {
        base.OnTriggerExit(other);
        if (other.gameObject == playgame.playercontroller.player)
        {
            exit();
        }
    }

    public void enter()
    {
        RenderSettings.fog = true;
        RenderSettings.fogDensity = 0.02f;
        ingame_river.showhide2(true);
        playgame.playercontroller.ingame_walk = "swim";
        playgame.playercontroller.ingame_idle = "swim";
        playgame.playercontroller.make_player_x(playgame.playercontroller.ingame_walk, "accelerate_river");
    }

    public void exit()
    {
        RenderSettings.fog = false;
    }

    public override void restart()
    {
        base.restart();
    }
}
