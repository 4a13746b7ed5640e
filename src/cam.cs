/*
 * Camera zone for an EX_irregular exercise. When the player enters, it activates content, sets
 * walk and idle animations, sets ingameL, turns off the circle camera and tweens the camera to
 * campos over one second. It then copies four movement tunings to the controller, aims the global
 * arrow at the highest fence and sets all fence positions. When the player leaves, it clears
 * ingameL, re-initializes the controller, cleans up the exercise and hides content and ui_exam.
 */
using UnityEngine;
using DG.Tweening;

public class cam : MonoBehaviour
{
    public main main;
    public playercontroller playercontroller;
    public EX_irregular EX_irregular;
    public GameObject content;

    public Vector3 campos;
    public float COFAngleY = 40, COFAngleX;
    public float time = 1;
    public float VELY_clamp_ingame = 5, VELY_elastic_fr_ingame = 0.75f, JUMPSPEED_ingame = 20, RUNSPEED_ingame = 5;
    
    public Sequence S;

    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject == playercontroller.player)
        {
            enter();
        }
    }
    public void OnTriggerExit(Collider other)
    {
        if (other.gameObject == playercontroller.player)
        {
            exit();
        }
    }

    /// <summary>
    /// Pushes this zone's jump, run and vertical-speed tuning into the controller; virtual so
    /// subclasses can change what gets applied.
    /// </summary>
    public virtual void restart()
    {
        playercontroller.VELY_clamp_ingame = VELY_clamp_ingame;
        playercontroller.VELY_elastic_fr_ingame = VELY_elastic_fr_ingame;
        playercontroller.JUMPSPEED_ingame = JUMPSPEED_ingame;
        playercontroller.RUNSPEED_ingame = RUNSPEED_ingame;
    }

    public void enter()
    {
        content.SetActive(true);
        playercontroller.ingame_walk = "walk";
        playercontroller.ingame_idle = "idle";
        playercontroller.ingameL = true;
        playercontroller.circlecam = false;
        defaultcam(1);
        restart();

        // Places the arrow 6 units above the fence at the index gethighest returns, which must lie
        // inside fences.
        main.setglobalarrow(true, EX_irregular.fences[EX_irregular.gethighest()], new Vector3(0, 6, 0), Quaternion.Euler(0,0,0), "cam", 0);
        EX_irregular.setallpositions(true);
    }

    public void defaultcam(float t)
    {
        createtween(campos, t, COFAngleY, COFAngleX);
    }

    public void createtween(Vector3 c, float t, float CY, float CX)
    {
        // S keeps only the latest sequence. Touch offsets reach zero in half the time while
        // position and angles take all of it, e.g. t = 1 clears the offsets at 0.5 s and reaches
        // CY and CX at 1 s. The controller is marked busy on every tween update and released on
        // completion.
        S = DOTween.Sequence().
        Append(Camera.main.transform.DOLocalMove(c, t)).
        Join(DOTween.To(() => playercontroller.CamOffTouchX, x => playercontroller.CamOffTouchX = x, 0, t / 2)).
        Join(DOTween.To(() => playercontroller.CamOffTouchY, x => playercontroller.CamOffTouchY = x, 0, t / 2)).
        Join(DOTween.To(() => playercontroller.COFAngleX, x => playercontroller.COFAngleX = x, CX, t)).
        Join(DOTween.To(() => playercontroller.COFAngleY, x => playercontroller.COFAngleY = x, CY, t)).
        OnUpdate(() => { playercontroller.setbusy(true, "******** setcam ********"); }).OnComplete(() => { playercontroller.setbusy(false, "******** setcam ********"); });
    }

    public void exit()
    {
        playercontroller.ingameL = false;
        playercontroller.init();
        EX_irregular.cleanup();
        content.SetActive(false);

        main.ui_exam.SetActive(false);
    }
}
