/*
 * River section in which the player swims instead of walking. The camera tween takes one second
 * while the player is inside and four outside. The accelerator and bottom objects are shown or
 * hidden through showhide1 and showhide2. setweightless and removeweightless add or destroy a
 * ConstantForce on the player and set the controller's weightless flag; exit and finish both
 * remove it.
 */
using UnityEngine;

public class ingame_river : ingame
{
    public GameObject GObottom;
    public GameObject GOaccelerate;
    public accelerate_river accelerate_river;

    public ConstantForce antigravity;

    public override void Start()
    {
        // Start does not call base.Start, so init sets the walk and idle names to swim and they
        // are not overwritten with walk and idle.
        init();
    }
    public void init()
    {
        GObottom.SetActive(false);
        GOaccelerate.SetActive(false);

        setcam.time = 4f;


        playgame.playercontroller.ingame_walk = "swim";
        playgame.playercontroller.ingame_idle = "swim";
    }
    public override void OnTriggerEnter(Collider other)
    {
        base.OnTriggerEnter(other);
        if (other.gameObject == playgame.playercontroller.player)
        {
            setcam.time = 1f;
        }
    }
    public override void OnTriggerExit(Collider other)
    {
        base.OnTriggerExit(other);
        if (other.gameObject == playgame.playercontroller.player)
        {
            setcam.time = 4f;
            showhide1(false);
        }
    }

    public void showhide1(bool b)
    {
        GOaccelerate.SetActive(b);
    }
    public void showhide2(bool b)
    {
        GObottom.SetActive(b);
    }

    public override void restart()
    {
        base.restart();
    }
    public override void exit()
    {
        base.exit();

        removeweightless();
        GObottom.SetActive(false);
    }


    /// <summary>
    /// Destroy takes effect at the end of the frame, while the weightless flag drops at once.
    /// </summary>
    public void removeweightless()
    {
        Destroy(playgame.playercontroller.player.GetComponent<ConstantForce>());
        playgame.playercontroller.weightless = false;
    }

    public void setweightless()
    {
        antigravity = playgame.playercontroller.player.AddComponent<ConstantForce>();
        // An upward world-space force of 11 is applied to the player on every physics step.
        antigravity.force = new Vector3(0f, 11f, 0f);

        playgame.playercontroller.weightless = true;
    }
    public override void finish()
    {
        base.finish();

        showhide1(false);
        showhide2(false);
        accelerate_river.doupdate = false;
        playgame.playercontroller.clear_VEL_CONSTANT = true;
        removeweightless();
    }
}
