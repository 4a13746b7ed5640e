/*
 * Cable ride built on accelerate: entering switches the player's walk and idle animations to ski.
 * Leaving, or play stopping mid-ride, pauses the ski sound and restores walk and idle. While
 * riding, an anchor follows the player and the cable's yaw tracks the anchor's local z.
 */
using UnityEngine;

public class accelerate_cable : accelerate
{
    public ingame_cable ingame_cable;
    public GameObject anchor, cable;
    public override void Start()
    {
        base.Start();
    }
    
    public override void Update()
    {
        // Read before the base update, which clears doupdate when the game stops.
        bool riding = doupdate;
        base.Update();
        if (riding == true)
        {
            if (ingame.playgame.on == false)
            {
                // Base Update has just cleared doupdate, so the next frame sees riding as false
                // and exit runs only once.
                exit();
            }

            // Set in world space, so the local z below is measured in the anchor parent's frame.
            anchor.transform.position = playgame.playercontroller.player.transform.position;
            // Dividing by 10 and multiplying by 10 cancel out: a local z of 3.5 gives 3.5 degrees
            // of yaw.
            float z = anchor.transform.localPosition.z / 10;
            cable.transform.localEulerAngles = new Vector3(cable.transform.localEulerAngles.x, z * 10, cable.transform.localEulerAngles.z);
        }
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
        playgame.playercontroller.ingame_walk = "ski";
        playgame.playercontroller.ingame_idle = "ski";
        playgame.playercontroller.make_player_x(playgame.playercontroller.ingame_walk, "playgame.playercontroller update 3 INGAME");
    }

    public void exit()
    {
        playgame.playercontroller.main.Audio.pause_effect(playgame.playercontroller.main.Audio.ski);
        playgame.playercontroller.ingame_walk = "walk";
        playgame.playercontroller.ingame_idle = "idle";
        playgame.playercontroller.make_player_x(playgame.playercontroller.ingame_idle, "playgame.playercontroller update 3 INGAME");
    }

    public override void restart()
    {
        base.restart();
        // Puts the anchor back at its parent's origin, which gives zero cable yaw until the next
        // ride.
        anchor.transform.localPosition = Vector3.zero;
    }
}
