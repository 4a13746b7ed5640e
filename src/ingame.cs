/*
 * Base class for a play section. When the player enters its trigger, it switches the shared
 * playercontroller into in-game mode, copies this section's physics and speed values onto it, and
 * tweens the camera via setcam. Leaving resets the controller and pauses the camera tween.
 * Subclasses extend these virtual steps.
 */
using UnityEngine;

public class ingame : MonoBehaviour
{
    public playgame playgame;
    public setcam setcam;
    public GameObject startpoint;

    public bool inexitarea;

    /// <summary>
    /// Default values that restart copies onto the player controller. These are the section's own
    /// settings, not the controller's live values.
    /// </summary>
    public float VELY_clamp_ingame = 5;
    public float VELY_elastic_fr_ingame = 0.75f;
    public float JUMPSPEED_ingame = 20;
    public float RUNSPEED_ingame = 5;

    // Start is called before the first frame update
    public virtual void Start()
    {
        playgame.playercontroller.ingame_walk = "walk";
        playgame.playercontroller.ingame_idle = "idle";
    }

    // Update is called once per frame
    public virtual void Update()
    {

    }
    public virtual void OnTriggerEnter(Collider other)
    {
        if (other.gameObject == playgame.playercontroller.player)
        {
            enter();
        }
    }

    public virtual void OnTriggerExit(Collider other)
    {
        if (other.gameObject == playgame.playercontroller.player)
        {
            exit();
        }
    }

    public virtual void setspeed(float speed)
    {
        playgame.playercontroller.RUNSPEED_ingame = speed;
    }

    /// <summary>
    /// Also called from falloff after a fall. It reapplies the settings and replays the camera
    /// tween without touching the on flag.
    /// </summary>
    public virtual void restart()
    {
        playgame.playercontroller.VELY_clamp_ingame = VELY_clamp_ingame;
        playgame.playercontroller.VELY_elastic_fr_ingame = VELY_elastic_fr_ingame;
        playgame.playercontroller.JUMPSPEED_ingame = JUMPSPEED_ingame;
        setspeed(RUNSPEED_ingame);

        setcam.camtogame("---ingame");
    }

    /// <summary>
    /// Order matters here: the flags are set before restart starts the camera tween.
    /// </summary>
    public virtual void enter()
    {
        playgame.on = true;

        playgame.playercontroller.ingame = true;
        playgame.playercontroller.tempshowhidehelper(false);
        restart();
    }

    public virtual void exit()
    {
        playgame.playercontroller.init();

        setcam.Spause();

        playgame.on = false;
        playgame.playercontroller.ingame = false;
        playgame.playercontroller.tempshowhidehelper(true);
    }

    /// <summary>
    /// Unlike exit, this also clears the constant velocity and resets the walk and idle animation
    /// names before init.
    /// </summary>
    public virtual void finish()
    {
        playgame.on = false;
        playgame.playercontroller.ingame = false;
        playgame.playercontroller.clear_VEL_CONSTANT = true;
        playgame.playercontroller.VEL_CONSTANT = Vector3.zero;
        playgame.playercontroller.ingame_walk = "walk";
        playgame.playercontroller.ingame_idle = "idle";

        playgame.playercontroller.init();

    }
}
