/*
 * Manages the hall at the start spot. On start it spins the player in, and when the player reaches
 * the trigger it decides which of the six levels and trampolines open. On entry every level is
 * first closed with turnoff. Then either the intro starts, or levels reopen through turnon: by
 * progress in progressive mode, otherwise by login state and DBManager.OPEN. turnon hands arrow
 * placement to intro.activatelevel before setting the level and trampoline flags, and turnoff
 * clears those same flags. Progressive mode first pulls main.progress back to an unfinished lower
 * level and aligns the save point with it.
 */
using UnityEngine;
using DG.Tweening;

public class gamestartpoint : MonoBehaviour
{
    public main main;
    public playercontroller playercontroller;
    public GameObject startspot;
    private int k;
    private int m;
    public loginbar loginbar;
    public intro intro;
    // Start is called before the first frame update
    void Start()
    {
        restart();
    }

    /// <summary>
    /// Moves the player to startspot, hides the navigator, sets the fall state and spins the player
    /// four full turns (1440°) relative to its current rotation over 3 s.
    /// </summary>
    public void restart() {
        player_to_origin();
        playercontroller.shownavigator = false;
        playercontroller.make_player_x("fall", "gamestartpoint");
        Sequence seq = DOTween.Sequence();
        seq.Append(playercontroller.player.transform.DORotate(new Vector3(0, 4*360, 0), 3f, RotateMode.Fast).SetRelative());
    }

    public void player_to_origin() {
        playercontroller.player.transform.position = startspot.transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject == playercontroller.player) {init_TriggerEnter();}
    }

    /// <summary>
    /// Every level is closed first, so only the levels reopened below stay open.
    /// </summary>
    public void init_TriggerEnter() {
        turnon_none();
        playercontroller.make_player_x("idle", "gamestartpoint");
        loginbar.showhide();
        // The intro runs until main.introcompleted is set, which happens when intro's joystick
        // stage finishes.
        if(!main.introcompleted) {
            intro.start_intro();  // start intro when there's none
        }  else {
            doprogressive_doublecheck(); // just returned to hall fo fame
            main.ui_controls.SetActive(true);
            main.ui_pill.SetActive(true);
            // In progressive mode with progress[0] below 6, levels 0 through progress[0] open with
            // arrows; for example, progress[0] 2 opens levels 0, 1 and 2. At 6, or outside
            // progressive mode, the non-progressive rules apply instead.
            if(main.doprogressive_dynamic && main.progress[0] < 6) {
                for(int i = 0; i < 6; i++) {
                    if (i <= main.progress[0]) {
                        turnon(i, true);
                    }
                }
            }
            else check_turnon_nonprogressive();
            // The location is loaded on every return except when progress[0] is 6.
            if(main.progress[0] != 6) main.loadlocation();
        }
    }

    /// <summary>
    /// Logged-in players get only the levels their stored flags open; everyone else gets all six.
    /// </summary>
    public void check_turnon_nonprogressive() {
        if(DBManager.LoggedIn) {
            turnon_logged();
        } else {
            turnon_all();
        }
    }

    /// <summary>
    /// A level opens without arrows, and with its back trampoline shown, when any of its five OPEN
    /// flags is true; with all five false it stays closed.
    /// </summary>
    public void turnon_logged() {
        bool f;
        for (int i = 0; i < 6; i ++) {
            f = false;
            for(int j = 0; j < 5; j ++ ) {
                if(DBManager.OPEN[i][j]) {
                    f = true;
                }
            }
            if(f) {
                turnon(i, false);
                main.testarea[i].GetComponent<level>().trampolineback.SetActive(true);
            }
        }
    }

    public void turnon_all() {
        for (int i = 0; i < 6; i ++) {
            turnon(i, false);
            main.testarea[i].GetComponent<level>().trampolineback.SetActive(true);
        }
    }

    public void turnon_none() {
        for (int i = 0; i < 6; i ++) {turnoff(i);}
    }

    /// <summary>
    /// Passes pointto to intro.activatelevel, marks the level in range and its spot clickable,
    /// shows the trampoline text and calls openup on it.
    /// </summary>
    public void turnon(int nr, bool pointto) {
        intro.activatelevel(nr, pointto);
        main.testarea[nr].GetComponent<level>().allow_inrange = true;
        main.testarea[nr].GetComponent<level>().spot_handler.clickable = true;
        main.testarea[nr].GetComponent<level>().spot_handler.showclickable.SetActive(true);
        main.trampolines[nr].GetComponent<trampoline>().showhide_text(true, "gamestartpoint");
        main.trampolines[nr].GetComponent<trampoline>().activated = true;
        main.trampolines[nr].GetComponent<trampoline>().open = true;
        main.trampolines[nr].GetComponent<trampoline>().openup(false, 5f);
    }

    /// <summary>
    /// Clears the same level and trampoline flags that turnon sets and closes the trampoline.
    /// </summary>
    public void turnoff(int nr) {
        main.testarea[nr].GetComponent<level>().allow_inrange = false;
        main.testarea[nr].GetComponent<level>().spot_handler.clickable = false;
        main.testarea[nr].GetComponent<level>().spot_handler.showclickable.SetActive(false);
        main.trampolines[nr].GetComponent<trampoline>().showhide_text(false, "gamestartpoint");
        main.trampolines[nr].GetComponent<trampoline>().activated = false;
        main.trampolines[nr].GetComponent<trampoline>().open = false;
        main.trampolines[nr].GetComponent<trampoline>().closeup();
    }

    /**
     * This can be compacted but this version lets us set hierarchies individually
     * (What level will be accessed regardless of open or not,
     * and what level will be restarted on in the worst case scenario)
    */
    private void doprogressive_doublecheck() {
        // Only levels below progress[0] are checked. The lowest such level with an unfinished
        // stage pulls progress[0] down to itself, so later levels fail the test, while its later
        // unfinished stages keep overwriting progress[1]. For example, with progress[0] 3, level 0
        // complete and level 1 missing stages 2 and 4, progress becomes 1,4 and lastposition
        // becomes teleports[2].
        if(main.doprogressive_dynamic) {
            for(int i = 0; i < 6; i ++) {
                if(main.progress[0] > i) {
                    for(int j = 0; j < 5; j ++) {
                        if(!main.checkcompleted(i,j)) {
                            main.progress[0] = i;
                            main.progress[1] = j;
                            main.progress[2] = main.COMP()[i][j];
                            main.lastposition = main.teleports[i + 1].transform.position;
                        }
                    }
                }
            }
            // A save point from 1 to 6 is realigned to progress[0]+1, clamped to the teleports
            // array. For example, progress[0] 1 with savepoint 4 moves the save point to 2 and
            // saves; a 6 on either side loads the location instead.
            if(main.savepoint > 0 && main.savepoint < 7) {
                if(main.savepoint == 6 || main.progress[0] == 6) {
                    main.loadlocation();
                } else if(main.savepoint != main.progress[0] + 1) {
                    main.savepoint = Mathf.Clamp(main.progress[0] + 1, 0, main.teleports.Length - 1);
                    main.lastposition = main.teleports[main.savepoint].transform.position;
                    main.SavePlayer();
                }
            }
        }
    }
}
