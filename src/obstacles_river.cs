/*
 * River obstacles: after the base restart, this stops the river accelerator, clears the constant
 * velocity, leaves in-game mode, turns off the fog, sets the idle animation and hides both river
 * objects.
 */
using DG.Tweening;
using UnityEngine;

public class obstacles_river : obstacles
{
    public accelerate_river accelerate_river;
    public override void restart()
    {
        base.restart();
        accelerate_river.doupdate = false;
        accelerate_river.ingame_river.playgame.playercontroller.clear_VEL_CONSTANT = true;

        accelerate_river.ingame_river.playgame.playercontroller.ingame = false;
        RenderSettings.fog = false;
            accelerate_river.ingame_river.playgame.playercontroller.make_player_x("idle", "obstacles");
        accelerate_river.ingame_river.showhide1(false);
        accelerate_river.ingame_river.showhide2(false);


    }
}
