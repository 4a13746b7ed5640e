/*
 * Wind tunnel section that swaps the sound effects: entering pauses the walk sound and plays the
 * fly sound, and leaving does the reverse. Start and restart only pass through to the base class.
 */
using UnityEngine;

public class ingame_windtunnel : ingame
{
    public override void Start()
    {
        base.Start();
    }

    public override void OnTriggerEnter(Collider other)
    {
        base.OnTriggerEnter(other);
        if (other.gameObject == playgame.playercontroller.player)
        {

            // The base enter logic has already run at this point, so the section is active before
            // the sounds change.
            playgame.playercontroller.main.Audio.pause_effect(playgame.playercontroller.main.Audio.walk);
            playgame.playercontroller.main.Audio.play_effect(playgame.playercontroller.main.Audio.fly);
        }
    }

    public override void OnTriggerExit(Collider other)
    {
        base.OnTriggerExit(other);
        if (other.gameObject == playgame.playercontroller.player)
        {
            playgame.playercontroller.main.Audio.play_effect(playgame.playercontroller.main.Audio.walk);
            playgame.playercontroller.main.Audio.pause_effect(playgame.playercontroller.main.Audio.fly);
        }
    }
    public override void restart()
    {
        base.restart();
    }
}
