/*
 * Starts an irregular-exercise round when the player enters the trigger, and restores the default
 * camera over 1 s when the player leaves. enter runs the setup only once per initiated flag.
 * startnew places the exercise at loc, generates grid items and turns the player toward the dock.
 * It then tweens the camera, releases the joystick and moves the player to the trigger over 0.5 s.
 */
using DG.Tweening;
using UnityEngine;

public class trigger_irregular : MonoBehaviour
{
    public float time = 1;
    public float COFAngleY = 40;
    public EX_irregular EX_irregular;
    public int loc;
    public bool initiated;
    public Vector3 campos;
    public float COFAngleX;
    public int grid;

    // Start is called before the first frame update
    void Start()
    {
    }

    //--------------------------------------
    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject == EX_irregular.playercontroller.player)
        {
            enter();
        }
    }

    public void OnTriggerExit(Collider other)
    {
        if (other.gameObject == EX_irregular.playercontroller.player)
        {
            exit();
        }
    }

    public void exit()
    {
        EX_irregular.cam.defaultcam(1f);
    }

    public void enter()
    {
        if (initiated) return;
        initiated = true;
        startnew();
    }

    /// <summary>
    /// Also sets initiated, so calling it directly blocks later entries too.
    /// </summary>
    public void startnew()
    {
        initiated = true;
        
        gen();
        
        EX_irregular.cam.createtween(campos,time,COFAngleY,COFAngleX);
        EX_irregular.playercontroller.LeftJoystick.forcemouseup();
        EX_irregular.main.playercontroller.player.transform.DOMove(transform.position, 0.5f, false);
    }

    public void gen()
    {
        EX_irregular.setpos(loc);
        EX_irregular.genitems(grid);
        EX_irregular.main.playercontroller.rotateto(EX_irregular.positions[EX_irregular.dock].transform,2f,true,"walk","idle");
    }
    
}
