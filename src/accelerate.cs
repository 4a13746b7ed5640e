/*
 * Speed zone whose push the player controls with the left joystick. While the player is inside,
 * each frame sets VEL_CONSTANT to the cached pointer offset P scaled by M and a joystick factor.
 * restart caches P and M. Leaving the zone or play ending raises the controller's clear flag.
 * Subclasses hook into the virtual methods.
 */
using UnityEngine;

public class accelerate : MonoBehaviour
{
    public playgame playgame;

    public FixedJoystick LeftJoystick;

    public float multiplier = 1;
    public float bottom = 0.5f, top = 1.5f;
    public GameObject pointer;
    
    public ingame ingame;
    public float fr;
    public bool doupdate;

    public float M;
    public Vector3 P;

    public virtual void Start()
    {
        restart();
        // Runs after restart and overwrites any joystick assigned in the inspector with the
        // controller's.
        LeftJoystick = playgame.playercontroller.LeftJoystick;
    }

    public virtual void Update()
    {
        if (doupdate == true)
        {
            // When play stops, updating ends, but recalc still runs once more this frame.
            if (ingame.playgame.on == false)
            {
                playgame.playercontroller.clear_VEL_CONSTANT = true;
                doupdate = false;
            }
            
            recalc();
        }
    }

    public virtual void recalc()
    {
        // Maps joystick y from -1..1 onto bottom..top; with the defaults, y -1 gives 0.5, y 0
        // gives 1.0 and y 1 gives 1.5.
        fr = bottom + ((LeftJoystick.input.y + 1) / 2 * (top - bottom));
        playgame.playercontroller.VEL_CONSTANT = Vector3.Scale(P, new Vector3(M * fr, M * fr, M * fr));
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        if (other.gameObject == playgame.playercontroller.player)
        {
            doupdate = true;
        }
    }

    public virtual void OnTriggerExit(Collider other)
    {
        if (other.gameObject == playgame.playercontroller.player)
        {
            doupdate = false;
            playgame.playercontroller.clear_VEL_CONSTANT = true;
        }
    }

    public virtual void restart()
    {
        // Cached so later pointer moves change the speed only after the next restart.
        M = multiplier;
        P = pointer.transform.localPosition;
    }
}
