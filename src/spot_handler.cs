/*
 * A test spot the player clicks to start an exercise, in two stages held in click1 and click2. The
 * first click walks the player to the prep point, then either slides the info panel in for a first
 * explanation or arms stage two. The second click either steps straight onto the spot in tutorial
 * mode or shows a spin screen. Its four wheels land on the verb, time, subject and emotion chosen
 * in main. doclick3 with an object named PROCESSOR then runs stepupandtry, which moves player and
 * camera onto the spot and generates the level's airbeds.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using TMPro;

public class spot_handler : MonoBehaviour, IPointerClickHandler
{
    public main main;
    public playercontroller playercontroller;
    public GameObject bigclicker;
    public GameObject spot;
    public GameObject prep;
    public GameObject prize;
    public GameObject prizeend;
    public GameObject info;
    public GameObject arrow;
    public GameObject arrow2;
    public GameObject walkback_point1;
    public GameObject walkback_point2;
    public bool flushlookaround;
    public int level;
    public bool click1 = false;
    public bool firstexplanation = false;
    public bool click2 = false;
    public bool finished = false;
    public bool clickable;
    public GameObject showclickable;
    /// <summary>
    /// Added to the spot and prep positions so the player lands one unit above their pivots.
    /// </summary>
    Vector3 jumpcorrection = new Vector3 (0, 1f, 0);

	void Start ()
    {
        showclickable.SetActive (false);
        firstexplanation = true;
        init ();
    }

    /// <summary>
    /// Returns to stage one and re-enables the big clicker. Arrows, including main.globalclick via
    /// showarrow, are shown only while the spot is unfinished.
    /// </summary>
    public void init()
    {
        bigclicker.SetActive (true);
        click1 = true;
        click2 = false;
        if ( !finished)
        {
            showarrow (true);
            info.GetComponent<infolevel> ().showarrow (false);
        }
    }

	void Update ()
    {
	}

    public void OnPointerClick (PointerEventData pointerEventData)
    {
    }

    void OnMouseDown()
    {
        // Ignored once finished, while main reports an attempt in progress, or while clickable is
        // false.
        if ( !finished && !main.attemptinprogress && clickable)
        {
            clicked (gameObject);
            playercontroller.docked_to_test = true;
        }
    }
    /// <summary>
    /// Arms a stage by number, with 2 and 3 both arming stage two; other numbers do nothing. The
    /// other flag is not cleared, so reactive_click(1) after stage two leaves both set, and the
    /// next click runs doclick1.
    /// </summary>
    public void reactive_click(int nr)
    {
        switch ( nr)
        {
            case 1: click1 = true; break;
            case 2: click2 = true; break;
            case 3: click2 = true; break;
        }
    }

    /// <summary>
    /// Prepares main for this level, then runs whichever stage is armed, click1 first; with neither
    /// flag set only the preparation happens.
    /// </summary>
    public void clicked (GameObject GO)
    {
        if ( main.do_silent)
        {
            main.Audio.silence_exercise (true);
        }
        // Stops the redirect on teleport level + 1 from aiming the navigator or showing its
        // message, so main.teleports needs at least level + 2 entries.
        main.teleports[level + 1].GetComponent<redirect> ().do_navigatoraim = false;
        main.teleports[level + 1].GetComponent<redirect> ().do_messagetext = false;
        showclickable.SetActive (false);
        // dock is set first because updateMEM_T_to receives it and stepupandtry later uses it to
        // index main.testarea.
        main.dock = level;

        main.updateMEM_T_to (main.dock);
        main.set_config ();
        main.ToggleVisible (main.ui_message, false);
        playercontroller.shownavigator = false;
        playercontroller.player.transform.DORotate (Vector3.zero, 1f);
        if ( click1)
        {
            doclick1 ();
        }
        else
        {
            if ( click2)
            {
                doclick2 ();
                playercontroller.circlecam = false;
            }
        }

    }

    public void doclick1()
    {
        if ( main.tutorial)
        {
            main.ToggleVisible (main.ui_message, true);
            main.ui_message_settext ("click info");
        }
        if ( main.checkfullycompleted (this.level, 4))
        {
            main.pick = 5;
        }

        main.docklevel = level;
        // show rule - return to player
        var TWS0 = DOTween.Sequence ().OnStart (() => {
            playercontroller.fadeoutlookaround (1f);
        }).AppendCallback (()=>{
            playercontroller.make_player_x ("walk","spot_handler");
        }).AppendCallback (()=>{
            playercontroller.changeCAMlocalpos (playercontroller.camPosDefault, true, 1f);
        });

        TWS0.Append (playercontroller.player.transform.DOMove (prep.transform.position + jumpcorrection, 1f));
        TWS0.Join (playercontroller.player.transform.DORotate (new Vector3 (0, 0, 0), 1f));
        // busy is reasserted on every update and cleared on completion. The idle animation and the
        // camera pause are appended at the one-second mark.
        TWS0.OnUpdate (()=>
        {
            playercontroller.setbusy (true);
        }).OnComplete (()=>{
            playercontroller.setbusy (false);
        }).AppendCallback (()=>{
            playercontroller.make_player_x ("idle","spot_handler");
        }).AppendCallback (()=>{
            playercontroller.pause_circlecam (true);
        });

        void click_shift_to_2 ()
        {
            showarrow (true);
            click1 = false;
            click2 = true;
        }
        // On a first explanation with progress[1] not 4 and progress[2] at 0, the spot stops
        // taking clicks while the info panel, made clickable below, does.
        if ( main.progress[1] != 4 && (main.progress[2] == 0) && firstexplanation)
        {
            clickable = false;
        }
        info.GetComponent<infolevel>().clickable=true;
        // With a first explanation and progress[1] not 4, the info panel slides to its local
        // origin and only then gets the global click pointer, while this spot's arrows hide at
        // once. Any other case arms stage two directly.
        if ( firstexplanation)
        {
            var TWS1 = DOTween.Sequence ();
            TWS1.Append (info.transform.DOLocalMove (new Vector3 (0, 0, 0), 1f));
            if ( main.progress[1] != 4)
            {
                TWS1.OnComplete (()=>{
                    main.setglobalclick (true, info.GetComponent<infolevel> ().arrow, new Vector3 (0,1,0), false, Quaternion.Euler (0,0,0), new Vector3 (0.5f, 0.5f, 0.5f), "---", 0);
                });

                showarrow (false);
                main.globalclick.SetActive (false);
                info.GetComponent<infolevel> ().showarrow (true);
            }
            else
            {
                click_shift_to_2 ();
            }
        }
        else
        {
            click_shift_to_2 ();
        }
    }
    public void doclick2()
    {
        // With no active stages it only shows a five-second popup and leaves click2 set, so a
        // later click retries.
        if ( main.AR_yesno.Count == 0){
            main.popupmessage ("Ask your teacher to activate stage(s)", 5f);
            return;
        }

        main.ui_controls.SetActive (false);
        main.ui_quit.SetActive (false);

        if ( main.tutorial)
        {
            main.spinlevel ();
            stepupandtry ();
        }
        else
        {
            //-------------------------------------------- 
            if (main.doprogressive_dynamic)
            {
                // In progressive dynamic mode, set_config re-runs only when this level differs
                // from progress[0]; otherwise it always re-runs, after the call already made in
                // clicked.
                if (level != main.progress[0])
                {
                    main.set_config ();
                }
            }
            else
            {
                main.set_config ();
            }
            main.spinlevel ();

            // ----------------------- SPIN
            main.ToggleVisible (main.ui_spin,true);
            main.ui_spin.transform.Find ("Button").gameObject.SetActive (false);
            main.ui_quit.SetActive (false);
            // The backdrop turns translucent amber for a level that counts as completed, and
            // near-opaque black otherwise.
            if (main.doprogressive_dynamic && main.progress[1] == 4 ||
                !main.doprogressive_dynamic && main.checkfullycompleted(this.level, 4))
            {
                main.ui_spin.transform.Find ("black").transform.GetComponent<Image> ().color = new Color32 (128, 100, 0, 128);
            }
            else
            {
                main.ui_spin.transform.Find ("black").transform.GetComponent<Image> ().color = new Color32 (0, 0, 0, 220);
            }

            // With BLOCKER up and click2 cleared, a further click on the spot runs neither stage
            // until one is re-armed.
            main.reset_ui_spin_small ();
            main.BLOCKER.SetActive (true);
            click2 = false;

            // -------------------------------- rotate wheels - match level and exercise
            float rot = 400f, T = 2f;
            // Each wheel turns nr × 400° relative to its current angle over 2 s plus its delay.
            // Wheel 1 turns 1600° in 2 s and wheel 4 turns 2800° in 3.5 s, so they stop in turn,
            // and hd then swaps each spinning face for its final face.
            void spinaround (Transform target, float nr, float tt, Transform final)
            {
                target.gameObject.SetActive (true);
                final.gameObject.SetActive (false);
                target.DOLocalRotate (new Vector3 (0f, 0f, nr * rot), T + tt, RotateMode.Fast).SetRelative (true).SetEase(Ease.OutCubic).OnComplete (()=>{hd(target,final);});

            }

            spinaround (main.ui_spin.transform.Find ("SPIN 1").Find ("circ").Find ("spin").transform, 4f, 0, main.ui_spin.transform.Find ("SPIN 1").Find ("circ").transform.Find ("final"));
            spinaround (main.ui_spin.transform.Find ("SPIN 2").Find ("circ").Find ("spin").transform, 5f, 0.5f, main.ui_spin.transform.Find ("SPIN 2").Find ("circ").transform.Find ("final"));
            spinaround (main.ui_spin.transform.Find ("SPIN 3").Find ("circ").Find ("spin").transform, 6f, 1f, main.ui_spin.transform.Find ("SPIN 3").Find ("circ").transform.Find ("final"));
            spinaround (main.ui_spin.transform.Find ("SPIN 4").Find ("circ").Find ("spin").transform, 7f, 1.5f, main.ui_spin.transform.Find ("SPIN 4").Find ("circ").transform.Find ("final"));

            // set the final ones
            main.ui_spin.transform.Find ("SPIN 1").Find ("circ").Find ("final").Find ("txt").GetComponent<TextMeshProUGUI> ().SetText (main.AR_verb[main.ran_verb]);
            main.ui_spin.transform.Find ("SPIN 2").Find ("circ").Find ("final").Find ("txt").GetComponent<TextMeshProUGUI> ().SetText (main.AR_time[main.ran_time_A][main.ran_time_B]);
            main.ui_spin.transform.Find ("SPIN 3").Find ("circ").Find ("final").Find ("txt").GetComponent<TextMeshProUGUI> ().SetText (main.AR_subject[main.ran_subject]);
            // The fourth wheel shows an emoji: every child of its final face is hidden, then only
            // the one named emo plus choice_ANQ is shown.
            hide4emos ();
            main.ui_spin.transform.Find ("SPIN 4").Find ("circ").Find ("final").Find ("emo" + main.choice_ANQ.ToString ()).transform.gameObject.SetActive (true);

            foreach ( Transform t in main.ui_spin_small.transform.Find ("click").Find ("empty").Find ("dots").transform)
            {
                t.Find ("black").transform.GetComponent<Image> ().DOColor (new Color32 (0, 0, 0, 0), 2f);
            }
        }
        showarrow (false);
        info.GetComponent<infolevel> ().clickable = false;
    }
    void hide4emos()
    {
        foreach ( Transform t in main.ui_spin.transform.Find ("SPIN 4").Find ("circ").Find ("final").transform)
        {
            t.gameObject.SetActive (false);
        }
    }

    /// <summary>
    /// Every wheel ends here, so the beep plays four times and the spin Button appears when the
    /// first wheel stops, two seconds in.
    /// </summary>
    void hd (Transform _target, Transform _final){
        main.Audio.play_effect (main.Audio.beep_spin);
        _final.gameObject.SetActive (true);
        _target.gameObject.SetActive (false);
        main.ui_spin.transform.Find ("Button").gameObject.SetActive (true);
    }

    /// <summary>
    /// Only an object named PROCESSOR leads on to stepupandtry; others are ignored.
    /// </summary>
    public void doclick3 (GameObject GO)
    {
        // button to proceed....
        if ( GO.name == "PROCESSOR")
        {
            stepupandtry ();
        }
    }

    void stepupandtry ()
    {
        clickable = false;
        bigclicker.SetActive (false);
        showarrow (false);
        Sequence TWS1 = DOTween.Sequence ();
        // Levels 0 to 6 share one sequence; for any other level the spot is only disabled.
        switch ( level)
        {
            case 0: 
                case 1:
                case 2: case 3: case 4: case 5: case 6:
                // The spawner of main.testarea[main.dock] is cleaned up at time zero, so main.dock
                // must already be set by clicked.
                TWS1.OnStart (()=>{
                    playercontroller.fadeoutlookaround (1f);
                }).AppendCallback (() => {
                    main.cleanup (main.testarea[main.dock].GetComponent<level> ().spawner.transform);
                });
                TWS1.Append (playercontroller.player.transform.DOMove (spot.transform.position+jumpcorrection, 1f));
                TWS1.Join (Camera.main.transform.DOLocalMove (main.testarea[main.dock].GetComponent<level> ().camPosLevel2, 1));
                TWS1.Join (DOTween.To (() => playercontroller.COFAngleY, x => playercontroller.COFAngleY = x, main.testarea[main.dock].GetComponent<level> ().COFAngleYarea2, 1f));

                // busy is cleared by an appended callback at one second, and this level's airbeds
                // are generated right after it.
                TWS1.OnUpdate (() => {
                    playercontroller.setbusy (true);
                }).AppendCallback (() => {
                    playercontroller.setbusy (false);
                }).AppendCallback (() => {
                    main.generate_airbeds (level);
                });
                break;
        }
    }
    public void showarrow (bool b)
    {
        arrow.SetActive (b);
        main.globalclick.SetActive (b);
    }
    public void showarrow2 (bool b)
    {
        arrow.SetActive (b);
    }
}
