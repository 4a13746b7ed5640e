/*
 * Drives a Rigidbody character from an on-screen joystick, a touch field and keys, and orbits the
 * main camera around it. Each Update turns joystick input into a camera-relative velocity and
 * applies any pushes. Each LateUpdate then moves the camera holder onto the player, turns the
 * camera from touch drags or catch-up steps, keeps it above the player, and runs the ground, slope
 * and jump checks. Animation and looping sounds change only through make_player_x, which records
 * the state so that LateUpdate and sethelper can react once to a change. DOTween sequences animate
 * camera angles and rotations and set the shared busy flag through setbusy, and busy keeps the
 * camera moving without touch input.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using System.Linq;
using UnityEngine.UI;
using TMPro;

public class playercontroller : MonoBehaviour
{
    /// <summary>
    /// Receives debug text: the name of whatever a mouse click hits, and a line for every animation
    /// state change.
    /// </summary>
    public ConsoleToGUI ConsoleToGUI;

    /// <summary>
    /// Camera local position that init restores: 2 units above and 6 behind the camera holder
    /// origin.
    /// </summary>
    public Vector3 camPosDefault = new Vector3(0, 2.0f, -6f);
    public Vector3 camRotDefault = new Vector3(0, 0, 0);
    public float CamOffTouchXspeed = 0.1f;
    public float CamOffTouchYspeed = 0.1f;
    /// <summary>
    /// Extra yaw and pitch used only by the fixed camera mode. init resets them to the defaults
    /// below and tweenanglesto animates them.
    /// </summary>
    public float COFAngleX;
    public float COFAngleY;
    /// <summary>
    /// The Y default also sets the starting tilt in init_circlecam_position.
    /// </summary>
    public float COFAngleXdefault;
    public float COFAngleYdefault;
    /// <summary>
    /// Height of the aim point above the holder in fixed mode, also added to the offset in
    /// CALC_fixed.
    /// </summary>
    protected float aimoffY = 1.5f;

    public main main;
    public FixedJoystick LeftJoystick;
    public FixedTouchField Touchfield;
    public GameObject player;
    /// <summary>
    /// Start takes element 0 as the controlled player, so the first entry must exist and carry a
    /// Rigidbody and a Collider.
    /// </summary>
    public GameObject[] monsters = new GameObject[1];
    public GameObject helper;
    public GameObject helper_container;
    public GameObject camholder;
    public GameObject aim;
    public GameObject antenna1;
    public GameObject antenna2;
    public Rigidbody RBplayer;

    /// <summary>
    /// Accumulated touch look angles in degrees for fixed mode. LateUpdate wraps them into
    /// -180..180, and fadeoutlookaround eases them back to zero.
    /// </summary>
    public float CamOffTouchX;
    public float CamOffTouchY;
    public bool allowlookaround;
    /// <summary>
    /// Set when the player turns to face its movement and cleared once the joystick is released.
    /// </summary>
    bool reset_to_idle;

    public bool shownavigator = false;
    public GameObject navigator;
    public GameObject navigator_container;
    public GameObject navigatoraim;

    /// <summary>
    /// Chooses between the orbiting camera (CALC_circle) and the fixed-offset camera (CALC_fixed).
    /// init always sets it back to true.
    /// </summary>
    public bool circlecam;
    public float aimheight;
    public float catchupcam;

    /// <summary>
    /// While true, LateUpdate keeps moving the camera and catching up behind the player without any
    /// touch input. Tween callbacks set it through setbusy, and using the joystick clears it.
    /// </summary>
    public bool busy;
    public bool docked_to_test;
    public bool is_jumping;
    public bool is_flying;
    /// <summary>
    /// Either flag makes isinGAME true, which selects the _ingame speeds, clamps and animation
    /// names. Touch camera rotation is blocked only when ingame is set without ingameL.
    /// </summary>
    public bool ingame;
    public bool ingameL;
    public bool freezejoystick;
    /// <summary>
    /// Applied as an impulse on every Update while nonzero. While it is nonzero, VEL_CONSTANT is
    /// skipped.
    /// </summary>
    public Vector3 VEL_PUSH;
    /// <summary>
    /// Applied as an impulse on every Update in which there is no push. LateUpdate zeroes it once
    /// clear_VEL_CONSTANT is set.
    /// </summary>
    public Vector3 VEL_CONSTANT;

    public bool clear_VEL_CONSTANT;

    public bool weightless;

    [HideInInspector] public float RUNSPEED = 10.0f;
    [HideInInspector] public float JUMPSPEED = 11f;
    public string ingame_walk = "walk";
    public string ingame_idle = "idle";

    /// <summary>
    /// Player height stored at the end of the checks in LateUpdate, so the next frame's
    /// checkgroundedextra compares against the previous frame.
    /// </summary>
    float lastY;

    public GameObject GOjs;
    public GameObject GOjump;
    public GameObject container_1;
    public GameObject container_2;
    bool swapctr;
    public GameObject pos1;
    public GameObject pos2;

    public Vector2 controllOFF = new Vector2(0, 0);
    public bool keyboardoff;
    public bool swipeblock;
    public int busycounter;

    /// <summary>
    /// Horizontal run velocity from UPDATE1. LateUpdate reuses it to choose which way the player
    /// faces.
    /// </summary>
    Vector3 VELOCITY;
    /// <summary>
    /// Change flags: Update sets each one when the current value differs from the stored previous
    /// one. sethelper reads them, and the end of LateUpdate copies current into previous and clears
    /// them, so a change counts for exactly one frame.
    /// </summary>
    bool animationstatechange;
    bool swipingX;
    bool swipingXprev;
    bool swipingXchange;

    public TextMeshProUGUI ct;
    public TextMeshProUGUI vel_x;
    public TextMeshProUGUI vel_y;
    public TextMeshProUGUI vel_z;

    /// <summary>
    /// Minimum height of the camera above the player's pivot, which checkclamps enforces.
    /// </summary>
    float clampdis = 1f;

    Vector3 userangleoffHOR;
    Vector3 userangleoffVer;
    Vector3 recalc;

    [HideInInspector] public bool dohelper = true;

    public float VELY_clamp = 10.0f;
    public float VELY_clamp_ingame = 10.0f;

    public float VELY_elastic_fr = 0.5f;
    public float VELY_elastic_fr_ingame = 0.5f;
    public float RUNSPEED_ingame;
    public float JUMPSPEED_ingame;

    float VELY_prev;

    /// <summary>
    /// Half the height of the player's collider bounds, measured in Start. The short ground ray is
    /// this plus 0.1 long.
    /// </summary>
    public float emoToGround;
    /// <summary>
    /// hit comes from the short ground ray (or from OnSlope); hitreal comes from the long ray of up
    /// to maxinaircheck units.
    /// </summary>
    public RaycastHit hit;
    public RaycastHit hitreal;

    /// <summary>
    /// When the player is not grounded and the long ray's distance exceeds this, checkreal adds
    /// extra gravity.
    /// </summary>
    public float emoAirBottleneck = 20f;
    public float maxinaircheck = 50f;
    public float gravityincrease = 2f;

    public bool grounded;
    public bool onslope;
    /// <summary>
    /// Lets checkslope push the player down while it is airborne over a tilted surface.
    /// </summary>
    public bool keepgrounded = true;
    Vector3 jumpcorrection = new Vector3(0, 1, 0);
    public float hitdistance;
    public float hitrealdistance;


    /// <summary>
    /// Second phase of landing detection. It is armed once a jump has gone high enough, and only
    /// after that does grounding clear is_jumping.
    /// </summary>
    bool do_check_is_jumping;
    private Sequence TchangeCAMlocalpos;
    private Sequence TchangeCAMlocalrot;
    private Sequence Trotateto;

    /// <summary>
    /// Goes up by one on every setbusy call, which includes every update frame of a tween that uses
    /// setbusy.
    /// </summary>
    public int counter;

    string animationstate;
    string animationstateprev;



    /// <summary>
    /// Finds the main component on the object named PROCESSOR, takes the first monster as the
    /// player and measures its half-height, then positions the camera through init. Update relies
    /// on RBplayer and main being set here.
    /// </summary>
    private void Start()
    {
        main = GameObject.Find("PROCESSOR").GetComponent<main>();
        player = monsters[0];
        RBplayer = player.GetComponent<Rigidbody>();
        emoToGround = player.transform.GetComponent<Collider>().bounds.extents.y;

        camholder.transform.localPosition = new Vector3(0, 0,0);

        init();


    }

    /// <summary>
    /// Swaps which container holds the joystick and which holds the jump button, keeping their
    /// local positions (worldPositionStays is false). It then mirrors the joystick's x offset so
    /// the stick sits on the matching side. Calling it twice restores the original layout.
    /// </summary>
    public void swapcontrols()
    {
        if (swapctr)
        {
            GOjs.transform.SetParent(container_1.transform, false);
            GOjump.transform.SetParent(container_2.transform, false);
        }
        else
        {
            GOjs.transform.SetParent(container_2.transform, false);
            GOjump.transform.SetParent(container_1.transform, false);
        }
        GOjs.transform.localPosition = new Vector3(-GOjs.transform.localPosition.x, GOjs.transform.localPosition.y, GOjs.transform.localPosition.z);
        swapctr = !swapctr;
    }


    /// <summary>
    /// Resets the camera to its defaults. calccatchup(0) only refreshes delta and newposition
    /// without moving anything. fadeoutlookaround then eases the touch angles to zero over 0.1 s,
    /// marking busy while it runs.
    /// </summary>
    public void init()
    {
        circlecam = true;
        COFAngleX = COFAngleXdefault;
        COFAngleY = COFAngleYdefault;
        Camera.main.transform.DOLocalMove(camPosDefault, 0);
        if (circlecam)
        {
            init_circlecam_position();
            calccatchup(0);
        }
        else
        {
            aim.transform.localPosition = new Vector3(0, aimoffY, 0);
        }

        aim.transform.LookAt(Camera.main.transform);
        fadeoutlookaround(0.1f, true, "init");
        allowlookaround = true;


    }

    /// <summary>
    /// Rotates the camera's current local offset about the x axis by the negative default pitch,
    /// then lifts the aim point to aimheight. It acts on whatever position the camera has at that
    /// moment, so init moves the camera to camPosDefault first.
    /// </summary>
    public void init_circlecam_position()
    {

        Camera.main.transform.localPosition = Quaternion.AngleAxis(-COFAngleYdefault, Vector3.right) * (Camera.main.transform.localPosition);
        aim.transform.localPosition = new Vector3(0, aimheight, 0);
    }



    /// <summary>
    /// Runs when the joystick moves while the player is docked to a test. It unmutes the exercise
    /// audio if silent mode is on, clears busy, makes the docked test area's spot handler clickable
    /// again and resets the camera through init.
    /// </summary>
    public void undockfromtest()
    {
        if (main.do_silent)
        {
            main.Audio.silence_exercise(false);
        }

        busy = false;

        circlecam = true;
        docked_to_test = false;
        main.testarea[main.dock].GetComponent<level>().spot_handler.init();
        main.testarea[main.dock].GetComponent<level>().spot_handler.clickable = true;
        main.testarea[main.dock].GetComponent<level>().spot_handler.showclickable.SetActive(true);
        init();
    }


    private void Update()
    {

        // Movement runs first, so the change checks below see this frame's input.
        UPDATE1();

        if (animationstate != animationstateprev)
        {
            animationstatechange = true;
        }

        // Once any drag exceeds 5 on either axis, swipeblock stays set; nothing here clears it.
        if (Mathf.Abs(Touchfield.TouchDist.x) > 5 || Mathf.Abs(Touchfield.TouchDist.y) > 5)
        {
            swipeblock = true;
        }

        if (Touchfield.TouchDist.x != 0)
        {
            swipingX = true;
        }
        else
        {
            swipingX = false;
        }

        if (swipingX != swipingXprev)
        {
            swipingXchange = true;
        }

        if (Input.GetKeyDown(KeyCode.J) && !keyboardoff)
        {
            jump();
        }

        // A left click casts a ray up to 100 units from the cursor and reports the name of the
        // object hit to the debug text.
        if (Input.GetMouseButtonDown(0))
        {
            RaycastHit hit;
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 100f))
            {
                ConsoleToGUI._tekst3.SetText(hit.transform.gameObject.name);
            }



        }




    }

    /// <summary>
    /// Builds the run velocity from the joystick relative to the camera's yaw, so pushing up moves
    /// away from the camera. For example, with a camera yaw of 90 and input (0,1), the direction
    /// becomes (1,0,0), and at RUNSPEED 10 VELOCITY becomes (10,0,0).
    /// </summary>
    void UPDATE1()
    {

        if (main.ui_controls.activeInHierarchy && !freezejoystick)
        {
            Vector3 direction = new Vector3(
            LeftJoystick.input.x,
            0,
            LeftJoystick.input.y);

            Vector3 rotationOffset = Quaternion.AngleAxis(Camera.main.transform.rotation.eulerAngles.y, Vector3.up) * direction;
            VELOCITY = rotationOffset * getRUNSPEED();

        }
        else
        {
            // When the controls are hidden or frozen, the joystick handle and the velocity are
            // zeroed so the player stops moving horizontally.
            LeftJoystick.input.x = 0;
            LeftJoystick.input.y = 0;
            LeftJoystick.resethandle();

            VELOCITY = new Vector3(0, 0, 0);
        }

        // Only x and z are overwritten each frame; the physics y velocity is kept so gravity and
        // jump impulses still act.
        RBplayer.velocity = new Vector3(VELOCITY.x, RBplayer.velocity.y, VELOCITY.z);
        RBplayer.AddForce(VEL_PUSH, ForceMode.Impulse);

        if (VEL_PUSH.magnitude == 0)
        {
            RBplayer.AddForce(VEL_CONSTANT, ForceMode.Impulse);
        }

        keypresses();

        // Falling below the height of the object named safenet sends the player back to the origin
        // through gamestartpoint.
        if (player.transform.position.y < GameObject.Find("safenet").transform.position.y)
        {
            main.gamestartpoint.player_to_origin();
        }



    }
    void RESETCAM()
    {
        init();

    }


    /// <summary>
    /// FixedUpdate and LateUpdate hand off to UPDATE2 and UPDATE3. The camera work in UPDATE3 runs
    /// after all Update calls, so it follows this frame's movement.
    /// </summary>
    private void FixedUpdate()
    {
        UPDATE2();
    }

    private void LateUpdate()
    {
        UPDATE3();
    }

    public bool isinGAME()
    {
        return ingame || ingameL;
    }
    /// <summary>
    /// Plays the idle animation when the controls are released. In game it does so only while the
    /// joystick is not frozen, and it uses the ingame_idle name.
    /// </summary>
    public void mouseup()
    {
        if (isinGAME())
        {
            if (!freezejoystick)
            {
                make_player_x(ingame_idle, "playercontroller mouseup INGAME");
            }
        }
        else
        {
            make_player_x("idle", "playercontroller mouseup");
        }

    }

    /// <summary>
    /// Per-frame camera, animation and physics pass. Its order matters: the camera moves first,
    /// then the ground checks run, then the change flags are reset at the end.
    /// </summary>
    void UPDATE3()
    {


        // Rotates the camera down about the aim in 1-degree steps until it is at least clampdis
        // above the player. All the steps happen within the same frame.
        void checkclamps()
        {


            if (Camera.main.transform.position.y < player.transform.position.y + clampdis)
            {
                while (Camera.main.transform.position.y < player.transform.position.y + clampdis)
                {

                    clamp_back();
                }
            }


        }


        void clamp_back()
        {
            // Each call turns the camera's local offset by -1 degree about the aim's right axis.
            Vector3 userangleoffVer = Quaternion.AngleAxis(-1, aim.transform.right) * (Camera.main.transform.localPosition);

            Camera.main.transform.localPosition = userangleoffVer;
        }


        // A horizontal drag spins the camera offset about the up axis while keeping its height,
        // and a vertical drag then tilts it about the aim's right axis. For example, a 20-pixel x
        // drag at speed 0.1 gives 2 degrees of yaw in that frame.
        void CALC_circle()
        {

            userangleoffHOR = Quaternion.AngleAxis(Touchfield.TouchDist.x * CamOffTouchXspeed, Vector3.up) * (Camera.main.transform.localPosition);
            recalc = new Vector3(userangleoffHOR.x, Camera.main.transform.localPosition.y, userangleoffHOR.z);
            Camera.main.transform.localPosition = recalc;

            Camera.main.transform.LookAt(aim.transform);
            userangleoffVer = Quaternion.AngleAxis(Touchfield.TouchDist.y * CamOffTouchYspeed, aim.transform.right) * (Camera.main.transform.localPosition);
            Camera.main.transform.localPosition = userangleoffVer;
        }

        // Accumulates the drag into CamOffTouchX/Y and leaves the camera where it is. Instead it
        // tweens the aim over 0.2 s to the difference between the current offset and the offset
        // rotated by the total angles, lifted by aimoffY.
        void CALC_fixed()
        {

            CamOffTouchX += Touchfield.TouchDist.x * CamOffTouchXspeed;
            CamOffTouchY += Touchfield.TouchDist.y * CamOffTouchYspeed;

            userangleoffHOR = Quaternion.AngleAxis(CamOffTouchX + COFAngleX, Vector3.up) * (Camera.main.transform.localPosition);
            userangleoffVer = Quaternion.AngleAxis(CamOffTouchY + COFAngleY, Vector3.left) * (Camera.main.transform.localPosition);

            recalc = new Vector3(userangleoffHOR.x, userangleoffVer.y, userangleoffHOR.z);
            Vector3 offset = Camera.main.transform.localPosition - recalc;

            aim.transform.DOLocalMove(offset + new Vector3(0, aimoffY, 0), 0.2f);
        }


        // XYZ update ###################################################################################################

        Vector3 velocityXZ = new Vector3(VELOCITY.x, 0, VELOCITY.z);

        // animation
        if (main.ui_controls.activeInHierarchy && LeftJoystick.busy && !freezejoystick)
        {
            // Using the joystick clears busy. A running tween that calls setbusy(true) sets it
            // again on its next update.
            busy = false;

            // The walk animation is started only when the state differs, using the walk name for
            // the current mode. While already walking outside the game, the walk sound is
            // restarted whenever it has stopped.
            if (!is_flying && !is_jumping)
            {
                if ((!isinGAME() && animationstate != "walk") || (isinGAME() && animationstate != ingame_walk))
                {
                    if (isinGAME())
                    {
                        make_player_x(ingame_walk, "playercontroller update 3 INGAME");
                    }
                    else
                    {

                        make_player_x("walk", "playercontroller update 3");
                    }
                }
                else
                {
                    if (!isinGAME())
                    {

                        if (!main.Audio.walk.isPlaying)
                        {
                            main.Audio.play_effect(main.Audio.walk);
                        }
                    }
                }
            }

            // rotations
            if (velocityXZ.x != 0 || velocityXZ.z != 0)
            {
                // Turns the player toward its travel direction over 0.2 s.
                Quaternion targetRotation = Quaternion.LookRotation(velocityXZ, Vector3.up);
                player.transform.DORotate(targetRotation.eulerAngles, 0.2f);

                reset_to_idle = true;
                if (!isinGAME())
                {
                    // Outside the game, the camera swings part of the way behind the player on
                    // every frame it moves.
                    docatchuppartial();
                }

            }


        }
        else
        {
            if (reset_to_idle)
            {
                reset_to_idle = false;
            }

            // While a tween keeps busy set in orbit mode, the catch-up continues without joystick
            // input.
            if (busy && circlecam)
            {
                docatchuppartial();
            }




        }

        // camholder always y-level lock to player
        camholder.transform.position = player.transform.position;

        // position & rotation camera
        if (((Touchfield.TouchDist.x != 0 || Touchfield.TouchDist.y != 0) && (!ingame || ingameL)) || busy)
        {


            // The camera moves for a touch drag, or on every frame while busy.
            if (circlecam)
            {
                CALC_circle();
            }
            else
            {
                CALC_fixed();
            }



        }

        // if user walks away from test.. undock
        if (LeftJoystick.busy && docked_to_test)
        {
            // Walking away while docked ends the docking and resets the camera.
            undockfromtest();
        }


        // After all moves, the camera and the aim point face each other.
        Camera.main.transform.LookAt(aim.transform);
        aim.transform.LookAt(Camera.main.transform);

        checkclamps();

        // clamps upper
        if (CamOffTouchX > 180) { CamOffTouchX -= 360; }
        // Wraps the look angles back into -180..180. For example, 190 becomes -170.
        if (CamOffTouchX < -180) { CamOffTouchX += 360; }
        if (CamOffTouchY > 180) { CamOffTouchY -= 360; }
        if (CamOffTouchY < -180) { CamOffTouchY += 360; }

        // The object named cambox copies the camera's world position every frame.
        GameObject.Find("cambox").transform.position = Camera.main.transform.position;
        if (shownavigator)
        {
            navigator.SetActive(true);
            // Places the navigator 4 units up, opposite to the aim's horizontal offset and scaled
            // by 0.3. For example, an aim at local (2, h, -5) gives a navigator at (-0.6, 4, 1.5).
            float camdistancescale = 0.3f;
            float height = 4;
            Vector3 navigatoracc = new Vector3(-(aim.transform.localPosition.x * camdistancescale), height, -(aim.transform.localPosition.z * camdistancescale));
            navigator.transform.localPosition = navigatoracc;
            navigator.transform.LookAt(navigatoraim.transform);
        }
        else
        {
            navigator.SetActive(false);

        }



        //BETA Jump, falling
        checkgrounded();
        // checkgroundedextra can only add grounding, so it must follow checkgrounded. checkreal
        // and check_is_jumping then read the final grounded value.
        checkgroundedextra();
        checkreal();
        checkslope();
        check_is_jumping();

        // Clears the constant push once when requested, after this frame's impulse has already
        // been applied in Update.
        if (clear_VEL_CONSTANT)
        {
            VEL_CONSTANT = new Vector3(0, 0, 0);
            clear_VEL_CONSTANT = false;
        }



        lastY = player.transform.position.y;



        float VELY = RBplayer.velocity.y;

        // Outside a jump, upward speed above the clamp is cut with a downward impulse. For
        // example, at vy 14, a clamp of 10 and a fraction of 0.5, the impulse is -7, which halves
        // the speed for a body of mass 1.
        if (RBplayer.velocity.y > getVELY_clamp() && !is_jumping)
        {
            RBplayer.AddForce(new Vector3(0, -RBplayer.velocity.y * getVELY_elastic_fr(), 0), ForceMode.Impulse);
        }

        VELY_prev = RBplayer.velocity.y;


        // Runs after the camera has moved this frame, because the helper is placed from the camera
        // position.
        sethelper();

        // Syncing the previous values here ends the one-frame change window that Update opened.
        if (animationstatechange)
        {
            animationstateprev = animationstate;
        }
        animationstatechange = false;

        if (swipingXchange)
        {
            swipingXprev = swipingX;
        }
        swipingXchange = false;




    }


    /// <summary>
    /// Places the helper opposite the camera's last horizontal offset (userangleoffHOR changes only
    /// in CALC_circle and CALC_fixed), scaled to a horizontal length based on 8 divided by the
    /// camera's distance from the holder. It then turns that position by half the horizontal angle
    /// between the camera-to-player and camera-to-navigator-aim directions, toward the navigator's
    /// side.
    /// </summary>
    public void sethelper()
    {

        if (dohelper && circlecam && shownavigator)
        {

            helper.SetActive(true);

            Vector3 offset = new Vector3(-userangleoffHOR.x, Camera.main.transform.localPosition.y, -userangleoffHOR.z);
            // For example, a camera 6.4 units from the holder gives a scale of 1.25.
            float scalef = 8f / Vector3.Distance(Camera.main.transform.localPosition, Vector3.zero);
            Vector3 humanoffset = new Vector3(offset.x * scalef, 0, offset.z * scalef);



            Vector3 A = player.transform.position - Camera.main.transform.position;
            Vector3 B = navigatoraim.transform.position - Camera.main.transform.position;

            float anglebetweenAB = Vector3.Angle(new Vector3(A.x, 0, A.z), new Vector3(B.x, 0, B.z));

            Vector3 finalhelperpos;

            
            float signedangle = Vector3.SignedAngle(A, B, Vector3.up);
            
            // The sign of the angle picks the turn direction and mirrors the helper on x, so it
            // faces the correct side.
            if (signedangle > 0)
            {
                finalhelperpos = Quaternion.AngleAxis(anglebetweenAB / 2, Vector3.up) * humanoffset;
                helper.transform.localScale = new Vector3(1, 1, 1);
            }
            else
            {
                finalhelperpos = Quaternion.AngleAxis(-anglebetweenAB / 2, Vector3.up) * humanoffset;
                helper.transform.localScale = new Vector3(-1, 1, 1);
            }

            helper.transform.localPosition = finalhelperpos;


            helper.transform.LookAt(player.transform);

            // Helper animation changes only on frames where the player's state changed or a
            // horizontal swipe started or stopped: roll while walking or swiping, followme when
            // idle or when no state has been set.
            if (animationstatechange || swipingXchange)
            {

                if (animationstate == "walk" || Touchfield.TouchDist.x != 0)
                {
                    make_helper("roll");
                }
                else if (animationstate == "idle" || animationstate == "")
                {
                    make_helper("followme");
                }

            }

        }
        else
        {
            helper.SetActive(false);
        }


    }

    void UPDATE2()
    {
    }




    /// <summary>
    /// These getters return the _ingame values whenever isinGAME is true, and the normal values
    /// otherwise.
    /// </summary>
    float getJUMPSPEED()
    {
        if (isinGAME()) { return JUMPSPEED_ingame; }
        else { return JUMPSPEED; }

    }

    float getRUNSPEED()
    {
        if (isinGAME()) { return RUNSPEED_ingame; }
        else { return RUNSPEED; }

    }
    float getVELY_clamp()
    {
        if (isinGAME()) { return VELY_clamp_ingame; }
        else { return VELY_clamp; }
    }
    float getVELY_elastic_fr()
    {
        if (isinGAME()) { return VELY_elastic_fr_ingame; }
        else { return VELY_elastic_fr; }
    }





    /// <summary>
    /// Casts a ray down from the player's position with a length of the half-height plus 0.1, so it
    /// only hits ground just under the collider. checkslope uses the hit normal afterwards, and the
    /// ray is drawn red for 5 s.
    /// </summary>
    void checkgrounded()
    {

        grounded = Physics.Raycast(player.transform.position, Vector3.down, out hit, emoToGround + 0.1f);
        hitdistance = hit.distance;
        Debug.DrawRay(player.transform.position, Vector3.down * hit.distance, Color.red, 5f);
    }

    /// <summary>
    /// Can only set grounded to true, never false, so it must run after checkgrounded each time.
    /// </summary>
    void checkgroundedextra()
    {


        // Moving less than 0.01 vertically since last frame, with no vertical speed, also counts as
        // grounded, which covers ledges the short ray misses.
        if (Mathf.Abs(player.transform.position.y - lastY) < 0.01 && Mathf.Abs(RBplayer.velocity.y) < 0.01)
        {
            grounded = true;
        }

    }


    void checkslope()
    {

        // Any normal that is not exactly straight up counts as a slope.
        onslope = !(hit.normal == Vector3.up);
        if (keepgrounded && onslope && !grounded)
        {
            // While airborne over a slope, pushes the player down in proportion to the long ray's
            // distance. For example, a distance of 3 at a deltaTime of 1/60 gives an impulse of
            // -0.05.
            RBplayer.AddForce(new Vector3(0, (-hitreal.distance * Time.deltaTime), 0), ForceMode.Impulse);
        }

    }


    /// <summary>
    /// A standalone slope query. It overwrites the shared hit field with its own ray result.
    /// </summary>
    public bool OnSlope()
    {
        if (Physics.Raycast(player.transform.position, Vector3.down, out hit, emoToGround + 0.1f) && hit.normal != Vector3.up)
        {

            return true;
        }

        return false;
    }


    /// <summary>
    /// Clears is_jumping only in the second phase, once tracking has been armed and grounded is
    /// true.
    /// </summary>
    void check_is_jumping()
    {
        if (do_check_is_jumping)
        {
            if (is_jumping)
            {
                if (grounded)
                {
                    is_jumping = false;
                    do_check_is_jumping = false;
                }
            }
        }
        else
        {
            // Landing tracking is armed only once a jump takes the feet more than 2 units above the
            // ground. Only after that does touching ground clear is_jumping.
            if (is_jumping && hitrealdistance - emoToGround > 2)
            {
                do_check_is_jumping = true;
            }

        }

    }

    /// <summary>
    /// Casts a long ray down for height above ground. When the player is grounded, the height is
    /// forced to emoToGround, so check_is_jumping sees zero clearance. When not grounded and far
    /// up, it adds gravity times gravityincrease as an acceleration.
    /// </summary>
    void checkreal()
    {

        Physics.Raycast(player.transform.position, Vector3.down, out hitreal, maxinaircheck);
        Debug.DrawRay(player.transform.position, Vector3.down * hitreal.distance, Color.blue, 5f);
        hitrealdistance = hitreal.distance;
        if (!grounded)
        {
            if (hitreal.distance > emoAirBottleneck)
            {

                player.transform.GetComponent<Rigidbody>().AddForce(Physics.gravity * gravityincrease, ForceMode.Acceleration);
            }

        }
        else
        {
            hitrealdistance = emoToGround;
        }
    }


    // Buttons







    public void jump()
    {
        // Grounding is re-checked here because the jump button can fire between LateUpdate passes.
        checkgrounded();
        checkgroundedextra();

        // When weightless, every press adds the impulse, even in mid-air, without changing
        // is_jumping or the animation.
        if (weightless)
        {
            RBplayer.AddForce(new Vector3(0, getJUMPSPEED(), 0), ForceMode.Impulse);
        }
        else
        {
            if (grounded)
            {

                Debug.DrawRay(player.transform.position, Vector3.down * hit.distance, Color.yellow, 5f);
                // Setting is_jumping lets LateUpdate skip the upward speed clamp and starts
                // landing tracking.
                is_jumping = true;
                RBplayer.AddForce(new Vector3(0, getJUMPSPEED(), 0), ForceMode.Impulse);
                make_player_x("jump", "playercontroller jump");
            }
        }
    }



    /// <summary>
    /// A tweened move calls setbusy(b) on every update and on completion, so with b true the camera
    /// keeps catching up during and after the move, and with b false busy is cleared. An instant
    /// move sets the position without touching busy.
    /// </summary>
    public void changeCAMlocalpos(Vector3 pos, bool tween, float t, bool b = false, string caller = "-")
    {

        if (tween)
        {

            TchangeCAMlocalpos = DOTween.Sequence()
                .Append(Camera.main.transform.DOLocalMove(pos, t))
                .OnUpdate(() =>
                {
                    setbusy(b, caller);
                })
                .OnComplete(() =>
                {
                    setbusy(b, caller);
                });
        }
        else
        {
            Camera.main.transform.localPosition = pos;
        }


    }


    /// <summary>
    /// Eases both look angles to zero over t. When b is true, busy stays set for the whole fade and
    /// is cleared when it ends.
    /// </summary>
    public void fadeoutlookaround(float t, bool b = true, string caller = "-")
    {
        Sequence Trotateto = DOTween.Sequence()
                .Append(
                DOTween.To(() => CamOffTouchX, x => CamOffTouchX = x, 0, t)
                )
                .Join(
                 DOTween.To(() => CamOffTouchY, x => CamOffTouchY = x, 0, t)
                 );


        if (b)
        {
            Trotateto.OnUpdate(() =>
            {
                setbusy(true, caller);
            }).OnComplete(() =>
            {
                setbusy(false, caller);
            });
        }
    }


    /// <summary>
    /// Same pattern as fadeoutlookaround, but the look angles go to the given X and Y.
    /// </summary>
    public void tweenTOUCHanglesto(float t, float X, float Y, bool b = false, string caller = "-")
    {
        Sequence Trotateto = DOTween.Sequence()
                .Append(
                DOTween.To(() => CamOffTouchX, x => CamOffTouchX = x, X, t)
                )
                .Join(
                 DOTween.To(() => CamOffTouchY, x => CamOffTouchY = x, Y, t)
                 );


        if (b)
        {
            Trotateto.OnUpdate(() =>
            {
                setbusy(true, caller);
            }).OnComplete(() =>
            {
                setbusy(false, caller);
            });
        }
    }

    /// <summary>
    /// Tweens the fixed-mode extra angles COFAngleX/Y to X and Y, with the same busy handling.
    /// </summary>
    public void tweenanglesto(float t, float X, float Y, bool b = false, string caller = "-")
    {
        Sequence Trotateto = DOTween.Sequence()
                .Append(
                DOTween.To(() => COFAngleX, x => COFAngleX = x, X, t)
                )
                .Join(
                 DOTween.To(() => COFAngleY, x => COFAngleY = x, Y, t)
                 );


        if (b)
        {
            Trotateto.OnUpdate(() =>
            {
                setbusy(true, caller);
            }).OnComplete(() =>
            {
                setbusy(false, caller);
            });
        }
    }


    /// <summary>
    /// Builds one sequence: a prepended animation callback, then a rotation of the player toward TR
    /// over t, then an appended animation callback. An empty string skips its callback.
    /// </summary>
    public void rotateto(Transform TR, float t, bool b = false, string make_player_prepend = "walk", string make_player_append = "idle", string caller = "-")
    {

        Trotateto = DOTween.Sequence();

        if (make_player_prepend.Length > 0)
        {
            Trotateto.PrependCallback(() =>
            {
                make_player_x(make_player_prepend);
            });
        }


        Trotateto.Append(player.transform.DORotate(calcrotateto(TR).eulerAngles, t));

        if (make_player_append.Length > 0)
        {
            Trotateto.AppendCallback(() =>
            {
                make_player_x(make_player_append, "playercontroller rotateto");
            });
        }

        if (b)
        {
     

            Trotateto.OnUpdate(() =>
            {
                setbusy(true, caller);
            }).OnComplete(() =>
            {
                setbusy(false, caller);
            });
        }

    }

    /// <summary>
    /// Takes the look rotation toward TR and zeroes its x and z components so that mostly yaw
    /// remains. When the two positions coincide, it returns a default-constructed Quaternion.
    /// </summary>
    public Quaternion calcrotateto(Transform TR)
    {

        Vector3 directionVector = TR.position - player.transform.position;

        if (directionVector.x != 0 || directionVector.y != 0 || directionVector.z != 0)
        {
            Quaternion targetRotation = Quaternion.LookRotation(directionVector, Vector3.up);
            targetRotation.x = 0;
            targetRotation.z = 0;
            return targetRotation;
        }
        else { return new Quaternion(); }
    }

    /// <summary>
    /// Only sets the flag and counts the calls.
    /// </summary>
    public void setbusy(bool b, string caller = "-")
    {
        busy = b;
        counter += 1;
    }


    /// <summary>
    /// Records the state, logs it, then either sets the Animator's H/V blend values or fires a
    /// trigger on the player's child named blender, and updates the looping sounds.
    /// </summary>
    public void make_player_x(string str, string caller = "")
    {

        animationstate = str;
        ConsoleToGUI._tekst2.SetText("make_player_x - (ingame = " + isinGAME().ToString() + ") | " + str + " by " + caller);


        // Always pauses the walk and ski loops first. Outside the game it fades out whichever of
        // fly and fall is not wanted and fades the wanted one in from volume 0. In game, only
        // "ski" starts a sound.
        void set_sound_loop(string s)
        {
            main.Audio.pause_effect(main.Audio.walk);
            main.Audio.pause_effect(main.Audio.ski);
            if (!isinGAME())
            {

                switch (s)
                {
                    case "fly":
                        main.Audio.StartCoroutine(main.Audio.StartFade(main.Audio.fall, 1, 0, true));
                        main.Audio.play_effect(main.Audio.fly);
                        main.Audio.fly.volume = 0;
                        main.Audio.fly.Play();
                        main.Audio.fadein_effect(main.Audio.fly, 2, 0.25f);
                        break;

                    case "fall":
                        main.Audio.StartCoroutine(main.Audio.StartFade(main.Audio.fly, 1, 0, true));
                        main.Audio.play_effect(main.Audio.fall);
                        main.Audio.fall.volume = 0;
                        main.Audio.fall.Play();
                        main.Audio.fadein_effect(main.Audio.fall, 2, 0.25f);
                        break;

                    case "walk":

                        main.Audio.StartCoroutine(main.Audio.StartFade(main.Audio.fall, 1, 0, true));
                        main.Audio.StartCoroutine(main.Audio.StartFade(main.Audio.fly, 1, 0, true));

                        main.Audio.play_effect(main.Audio.walk);
                        break;

                    default:
                        main.Audio.StartCoroutine(main.Audio.StartFade(main.Audio.fly, 1, 0, true));
                        main.Audio.StartCoroutine(main.Audio.StartFade(main.Audio.fall, 1, 0, true));
                        break;
                }

            }
            else
            {
                switch (s)
                {
                    case "ski":
                        main.Audio.pause_effect(main.Audio.fall);
                        main.Audio.pause_effect(main.Audio.fly);
                        main.Audio.pause_effect(main.Audio.walk);
                        main.Audio.play_effect(main.Audio.ski);
                        break;
                    case "idle":

                        break;
                    case "default":

                        break;

                }
            }

        }

        // The blend pairs are: walk 0,1; fly and fall 1,1; ski 1,0; swim -1,0; ballance 1,-1; the
        // nonstop rolls -1,±1. One-shot moves use triggers, and any unknown string falls back to
        // the idle blend of 0,0.
        switch (str)
        {

            case "idle":
                {
                    player.transform.Find("blender").GetComponent<Animator>().SetFloat("H", 0);
                    player.transform.Find("blender").GetComponent<Animator>().SetFloat("V", 0);
                    set_sound_loop("");
                    break;
                }
            case "jump":
                {
                    player.transform.Find("blender").GetComponent<Animator>().SetTrigger("jump");
                    break;
                }
            case "cheer":
                {
                    player.transform.Find("blender").GetComponent<Animator>().SetTrigger("cheer");
                    break;
                }
            case "uncheer":
                {
                    player.transform.Find("blender").GetComponent<Animator>().SetTrigger("uncheer");
                    break;
                }
            case "rollbackward":
                {
                    player.transform.Find("blender").GetComponent<Animator>().SetTrigger("rollbackward");
                    break;
                }
            case "rollforward":
                {
                    player.transform.Find("blender").GetComponent<Animator>().SetTrigger("rollforward");
                    break;
                }
            case "saltoback":
                {
                    player.transform.Find("blender").GetComponent<Animator>().SetTrigger("saltoback");
                    break;
                }
            case "hiphop":
                {
                    player.transform.Find("blender").GetComponent<Animator>().SetTrigger("hiphop");
                    break;
                }
            case "hiphopdouble":
                {
                    player.transform.Find("blender").GetComponent<Animator>().SetTrigger("hiphopdouble");
                    break;
                }
            case "walk":
                {
                    // forward walk
                    player.transform.Find("blender").GetComponent<Animator>().SetFloat("H", 0);
                    player.transform.Find("blender").GetComponent<Animator>().SetFloat("V", 1);

                    // The walk loop sound plays only outside the game.
                    if (!isinGAME()) { set_sound_loop("walk"); }
                    break;
                }
            case "fly":
                {
                    player.transform.Find("blender").GetComponent<Animator>().SetFloat("H", 1);
                    player.transform.Find("blender").GetComponent<Animator>().SetFloat("V", 1);
                    set_sound_loop("fly");
                    break;
                }
            case "fall":
                {
                    player.transform.Find("blender").GetComponent<Animator>().SetFloat("H", 1);
                    player.transform.Find("blender").GetComponent<Animator>().SetFloat("V", 1);
                    set_sound_loop("fall");
                    break;
                }

            case "rollforwardnonstop":
                {
                    player.transform.Find("blender").GetComponent<Animator>().SetFloat("H", -1);
                    player.transform.Find("blender").GetComponent<Animator>().SetFloat("V", 1);
                    break;
                }
            case "rollbackwardnonstop":
                {
                    player.transform.Find("blender").GetComponent<Animator>().SetFloat("H", -1);
                    player.transform.Find("blender").GetComponent<Animator>().SetFloat("V", -1);
                    break;
                }
            case "ballance":
                {
                    player.transform.Find("blender").GetComponent<Animator>().SetFloat("H", 1);
                    player.transform.Find("blender").GetComponent<Animator>().SetFloat("V", -1);
                    break;
                }
            case "ski":
                {
                    player.transform.Find("blender").GetComponent<Animator>().SetFloat("H", 1);
                    player.transform.Find("blender").GetComponent<Animator>().SetFloat("V", 0);
                    set_sound_loop("ski");
                    break;
                }
            case "swim":
                {
                    player.transform.Find("blender").GetComponent<Animator>().SetFloat("H", -1);
                    player.transform.Find("blender").GetComponent<Animator>().SetFloat("V", 0);
                    set_sound_loop("");
                    break;
                }
            default:
                { //idle
                    player.transform.Find("blender").GetComponent<Animator>().SetFloat("H", 0);
                    player.transform.Find("blender").GetComponent<Animator>().SetFloat("V", 0);
                    set_sound_loop("");
                    break;
                }

        }
    }

    /// <summary>
    /// Drives the helper's Animator: roll and walk set V to 1, and every other value, including
    /// followme, sets it to 0.
    /// </summary>
    public void make_helper(string str, string caller = "")
    {


        switch (str)
        {

            case "followme":
                {
                    helper_container.transform.Find("blender").GetComponent<Animator>().SetFloat("H", 0);
                    helper_container.transform.Find("blender").GetComponent<Animator>().SetFloat("V", 0);
                    break;
                }

            case "roll":
            case "walk":
                {

                    helper_container.transform.Find("blender").GetComponent<Animator>().SetFloat("H", 0);
                    helper_container.transform.Find("blender").GetComponent<Animator>().SetFloat("V", 1);
                    break;
                }

            default:
                {
                    helper_container.transform.Find("blender").GetComponent<Animator>().SetFloat("H", 0);
                    helper_container.transform.Find("blender").GetComponent<Animator>().SetFloat("V", 0);
                    break;
                }

        }
    }



    /// <summary>
    /// Moves the player to the position of the object whose name is built by string concatenation
    /// here.
    /// </summary>
    void aaa()
    {
        player.transform.position = GameObject.Find("tp" + 7).transform.position;
    }

    void keypresses()
    {
    }


    public void pause_circlecam(bool b)
    {




    }




    //  #################################################### CATCHUPCAM



    public float FRcatchup = 0.05f;
    /// <summary>
    /// Extra catch-up fraction added to FRcatchup, which do_FRcatchuptween animates.
    /// </summary>
    public float FRcatchuptween = 0f;
    /// <summary>
    /// Signed yaw gap between player and camera in -180..180, computed by calccatchup.
    /// </summary>
    float catchupangle;
    int catchupsteps;
    int catchupstep;
    Sequence fr_catchup;
    Quaternion delta;


    /// <summary>
    /// Ramps the extra fraction to value over t, and Tout, held paused until Tin completes, then
    /// brings it back to 0 over t. For example, with value 0.1 and FRcatchup 0.05, the catch-up
    /// fraction peaks at 0.15.
    /// </summary>
    public void do_FRcatchuptween(float value, float t)
    {

        Sequence Tout = DOTween.Sequence();
        Tout.Pause();
        Tout.Append(DOTween.To(() => FRcatchuptween, x => FRcatchuptween = x, 0, t));

        Sequence Tin = DOTween.Sequence().Append(DOTween.To(() => FRcatchuptween, x => FRcatchuptween = x, value, t)).OnComplete(() => { Tout.Play(); });


    }

    /// <summary>
    /// Each call swings the camera by a fraction of the remaining yaw gap. For example, a 90-degree
    /// gap at 0.05 moves it 4.5 degrees, so repeated frames close the gap gradually.
    /// </summary>
    public void docatchuppartial()
    {
     
        calccatchup(FRcatchup + FRcatchuptween);
        Camera.main.transform.localPosition = newposition;

    }

    int count;


    public void docatchupcomplete(float t)
    {
        count = 0;
        calccatchup(1);
        fr_catchup = DOTween.Sequence().Append(DOVirtual.Float(0, 1, t, fr => { count++;  })).SetEase(Ease.Linear);

    }
    /// <summary>
    /// Target camera offset computed by calccatchup and applied by docatchuppartial.
    /// </summary>
    Vector3 newposition;
    /// <summary>
    /// Finds the rotation from the camera to the player, takes its yaw and wraps it into -180..180
    /// (for example, 270 becomes -90), then rotates the camera offset by fr of that angle. When fr
    /// is 0, the offset is unchanged.
    /// </summary>
    public void calccatchup(float fr)
    {

        delta = player.transform.rotation * Quaternion.Inverse(Camera.main.transform.rotation);
        catchupangle = delta.eulerAngles.y;

        if (catchupangle > 180) { catchupangle = catchupangle - 360; }
        newposition = Quaternion.AngleAxis(fr * catchupangle, Vector3.up) * (Camera.main.transform.localPosition);

    }
    /// <summary>
    /// Shows or hides the navigator and helper containers together.
    /// </summary>
    public void tempshowhidehelper(bool b)
    {

        navigator_container.SetActive(b);
        helper_container.SetActive(b);
    }
}
