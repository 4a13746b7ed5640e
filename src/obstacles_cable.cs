/*
 * Cable obstacles: restart also puts the cable accelerator's anchor back at its local origin, and
 * bump plays the fly animation after the base does.
 */
using DG.Tweening;
using UnityEngine;

public class obstacles_cable : obstacles
{
    public accelerate_cable accelerate_cable;
    public override void bump()
    {
        base.bump();
            playgame.playercontroller.make_player_x("fly", "obstacles");
    }
    public override void restart()
    {
        base.restart();
        accelerate_cable.anchor.transform.localPosition = Vector3.zero;
    }
}
