/*
 * Runs the first-time tutorial as a chain of stages polled each frame: swipe right, left, up and
 * down, then jump, then joystick. Each stage has a flag set in order. workaround tests only the
 * first unset flag; on success it hides that hint, starts the looping tween for the next one and
 * updates the message. The jump stage is passed from outside through trigger_checked_jump; the
 * others are passed by touch or joystick input. Finishing the joystick stage opens levels, sets
 * main.introcompleted and saves. gamestartpoint also uses activatelevel to light a trampoline and,
 * optionally, point the player to it.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;
using UnityEngine.UI;

/*
* hand movement demonstrations; trampoline activation mechanisms; user spotting
*/
public class intro : MonoBehaviour
{
    public main main;
    public playercontroller playercontroller;
    public GameObject hand_sideways;
    public GameObject hand_right;
    public GameObject hand_left;
    public GameObject hand_updown;
    public GameObject hand_up;
    public GameObject hand_down;
    public GameObject joystick;
    public GameObject spot_jump;
    public GameObject spot_joystick;
    public FixedJoystick joystickscript;
    public GameObject jumpbutton;
    private bool init; //used to add an initialize step before the update() can be used
    /// <summary>
    /// Current looping hand hint; each tween_hand call replaces it, and it is killed when its stage
    /// passes.
    /// </summary>
    private Sequence T_h;
    /// <summary>
    /// Current looping pulse on the jump or joystick spot.
    /// </summary>
    private Sequence T_s;
    private bool checked_sideways;
    private bool checked_right;
    private bool checked_left;
    private bool checked_updown;
    private bool checked_up;
    private bool checked_down;
    private bool checked_jump;
    private bool checked_joystick;
    /// <summary>
    /// Shared alpha, tweened from 0.1 to 1 and copied to the CanvasGroup on each update; both
    /// tween_hand and tween_spot drive it.
    /// </summary>
    private float alpha;
    /// <summary>
    /// Target local offset for the hand's background child, set before each tween_hand call; for
    /// example, 150,0 for the right swipe.
    /// </summary>
    private float x;
    private float y;
    private GameObject targ;
    // Start is called before the first frame update
    void Start()
    {

    }

    /// <summary>
    /// Hides all hints. While the intro is pending it also hides the pill, joystick and jump button
    /// and starts the right-swipe loop, which stays unseen until start_intro activates hand_right.
    /// </summary>
    private void INIT() {
        hand_sideways.SetActive(false);
        hand_right.SetActive(false);
        hand_left.SetActive(false);
        hand_updown.SetActive(false);
        hand_up.SetActive(false);
        hand_down.SetActive(false);
        spot_jump.SetActive(false);
        spot_joystick.SetActive(false);
        if(!main.introcompleted) {
            main.ui_pill.SetActive(false);
            joystick.SetActive(false);
            jumpbutton.SetActive(false);
            x = 150f; y = 0f;
            tween_hand(hand_right);
        }

    }

    private void workaround() {
        // INIT runs on the first Update call; input checks begin from the next frame.
        if(!init){
            init = true;
            INIT();
        } else {
            if(!main.introcompleted) {
                // TouchDist beyond 20 in the stage's direction passes it. For example, x 25 passes
                // right, and x -25 on a later frame then passes left.
                if(!checked_right) {
                    if (playercontroller.Touchfield.TouchDist.x > 20) {
                        trigger_checked_right();
                        x = -150f; y = 0f;
                        T_h.Kill(hand_right);
                        tween_hand(hand_left);
                    }
                } else if (!checked_left) {
                    if (playercontroller.Touchfield.TouchDist.x < -20) {
                        trigger_checked_left();
                        x = 0f; y = 100f;
                        T_h.Kill(hand_left);
                        tween_hand(hand_up);
                    }
                } else if (!checked_up) {
                    if (playercontroller.Touchfield.TouchDist.y > 20) {
                        trigger_checked_up();
                        x = 0f; y = -100f;
                        T_h.Kill(hand_up);
                        tween_hand(hand_down);
                    }
                } else if (!checked_down) {
                    // The down swipe ends the swipe stages; no hand tween follows, because
                    // trigger_checked_down shows the jump spot instead.
                    if (playercontroller.Touchfield.TouchDist.y < -20) {
                        trigger_checked_down();
                        T_h.Kill(hand_down);
                    } 
                // jump is activated by checkbox in jump_intro.cs
                } else if (checked_jump && !checked_joystick) {
                    // The joystick has to move more than 0.7 from centre; for example, input (0.5,
                    // 0.6) has length about 0.78 and passes.
                    if(Vector3.Distance(new Vector3(0,0,0),joystickscript.input) > 0.7f) {
                        trigger_checked_joystick();
                        T_s.Kill(spot_joystick);
                    }
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        workaround();
    }

    /* intro movements */
    private void trigger_checked_right() {
        checked_right = true;
        hand_right.SetActive(false);
        hand_left.SetActive(true);
        main.ui_message_settext("swipe/look left");
    }
    private void trigger_checked_left() {
        checked_left = true;
        hand_left.SetActive(false);
        hand_up.SetActive(true);
        main.ui_message_settext("swipe/look up");
    }
    private void trigger_checked_up() {
        checked_up = true;
        hand_up.SetActive(false);
        hand_down.SetActive(true);
        main.ui_message_settext("swipe/look down");
    }
    /// <summary>
    /// Ends the swipe stages by showing the jump button, its pulsing spot and the main controls.
    /// </summary>
    private void trigger_checked_down() {
        checked_down = true;
        hand_down.SetActive(false);
        jumpbutton.SetActive(true);
        spot_jump.SetActive(true);
        tween_spot(spot_jump);
        main.ui_message_settext("click jump");
        main.ui_controls.SetActive(true);
    }

    /// <summary>
    /// Eases the camera back to its default local position, and both COF angles to 0, over t
    /// seconds.
    /// </summary>
    public void resetcam(float t) {
        Camera.main.transform.DOLocalMove(playercontroller.camPosDefault, t);
        DOTween.To(()=> playercontroller.COFAngleX, x=> playercontroller.COFAngleX = x, 0, t);
        DOTween.To(()=> playercontroller.COFAngleY, x=> playercontroller.COFAngleY = x, 0, t);
    }

    /// <summary>
    /// Public so the jump stage can be passed from outside. Before the intro ends, the camera
    /// resets on every call, but the stage change happens once because checked_jump guards it.
    /// </summary>
    public void trigger_checked_jump() {
        if(!main.introcompleted) resetcam(1f);
        if (!checked_jump && !main.introcompleted) {
            checked_jump = true;
            joystick.SetActive(true);
            spot_jump.SetActive(false);
            spot_joystick.SetActive(true);
            T_s.Kill(spot_jump);
            tween_spot(spot_joystick);
            main.ui_message_settext("press-hold/ walk around");
        }
    }

    /// <summary>
    /// Logged-in players get levels opened from their stored flags, while others get level 1 lit
    /// with arrows. introcompleted is then saved, so gamestartpoint skips the intro from then on.
    /// </summary>
    private void trigger_checked_joystick() {
        checked_joystick = true;
        spot_joystick.SetActive(false);
        main.ui_message_settext("click level 1");
        playercontroller.shownavigator = true;
        if(DBManager.LoggedIn) {
            main.gamestartpoint.check_turnon_nonprogressive();
        } else {
            activatelevel(0);
        }
        main.introcompleted = true;
        main.SavePlayer();
        main.ui_pill.SetActive(true);
    }

    /*
    *   actual demonstration animations
    */
    public void start_intro() {
        main.ToggleVisible(main.ui_message, true);
        main.ui_message_settext("swipe/look right");
        hand_right.SetActive(true);
    }


    /// <summary>
    /// Resets the background child to the centre and alpha to 0.1, then loops a 1 s move to (x, y)
    /// joined with a fade to full alpha, restarting from the beginning each time.
    /// </summary>
    private void tween_hand(GameObject targ) {
        targ.transform.Find("background").transform.localPosition = new Vector3(0f, 0f, 0f);
        alpha = 0.1f;
        targ.GetComponent<CanvasGroup>().alpha = alpha;
        T_h = DOTween.Sequence();
        T_h.Append( targ.transform.Find("background").transform.DOLocalMove(new Vector3(x, y, 0f), 1f) )
            .Join( DOTween.To(()=> alpha, x=> alpha = x, 1f, 1f) )
            .OnUpdate(() => {
                targ.GetComponent<CanvasGroup>().alpha = alpha;
            } )
            .SetLoops(-1, LoopType.Restart);
    }

    /// <summary>
    /// The same pulse as tween_hand without the movement: alpha goes from 0.1 to 1 over 1 s,
    /// restarted endlessly.
    /// </summary>
    private void tween_spot(GameObject targ) {
        alpha = 0.1f;
        targ.GetComponent<CanvasGroup>().alpha = alpha;
        T_s = DOTween.Sequence();
        T_s.Append( DOTween.To(()=> alpha, x=> alpha = x, 1f, 1f) )
            .OnUpdate(() => {
                targ.GetComponent<CanvasGroup>().alpha = alpha;
            } )
            .SetLoops(-1, LoopType.Restart);
    }

    /* trampoline activation mechanisms */
    public void activatelevel(int nr, bool pointto = true) {
        // With pointto, places the global arrow 2 above the trampoline's arrow point, aims the
        // navigator at the trampoline and shows the click marker 1.5 above its click point.
        if (pointto) {
            main.setglobalarrow(true, main.trampolines[nr].GetComponent<trampoline>().arrowplacement, new Vector3(0,2,0), Quaternion.Euler(0,0,0), "activatelevel", nr);
            playercontroller.navigatoraim = main.trampolines[nr];
            main.setglobalclick(  true, main.trampolines[nr].GetComponent<trampoline>().clickplacement
                                , new Vector3(0, 1.5f, 0), true, Quaternion.Euler(0,0,0), new Vector3(1, 1, 1), "activatelevel", nr);
        }
        // Text and activated are set whether or not the player is pointed to the trampoline.
        main.trampolines[nr].GetComponent<trampoline>().showhide_text(true, "intro");
        main.trampolines[nr].GetComponent<trampoline>().activated = true;
    }
}
