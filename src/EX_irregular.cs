/*
 * Runs a card-matching exercise on irregular English verbs: genitems lays out a grid of cards
 * under container, each showing one form of a randomly chosen verb, and the three cards of one
 * verb share a colour. Clicked cards reach process, which judges them three at a time; a matching
 * trio is tweened aside, hidden and counted by up, while a mismatch turns the cards back. When
 * every trio of the round is found, the level at dock gains one completion in main.IRRcompleted,
 * saved until it reaches 10, and checknextlevel clears the board and, at 10, opens that level's
 * fence. done remembers which verbs were matched, so choseverbs avoids dealing them again until
 * too few remain.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using DG.Tweening;

public class EX_irregular : MonoBehaviour
{
    public main main;
    public playercontroller playercontroller;
    public int[] swapped = new int[3];
    public trigger_irregular[] trigger_irregular;
    public cam cam;
    public GameObject container;
    public GameObject[] fences;
    public GameObject tester,ori;
    public GameObject[] positions;
    List<List<string>> verbs;
    List<GameObject> items;
    public float spacingX, spacingY;
    /// <summary>
    /// Index of the current level, 0 to 4; it selects the entry of positions, fences and
    /// main.IRRcompleted that a finished round affects.
    /// </summary>
    public int dock;
    public Vector3 mem_aim;
    public bool hold;
    /// <summary>
    /// score counts trios matched this round; flipped is reset to 0 after each judged trio, and
    /// Update sets hold whenever it equals 3.
    /// </summary>
    public int score, flipped;
    /// <summary>
    /// Set by genitems from the grid code; in every listed layout trios times three equals the
    /// number of cards placed.
    /// </summary>
    public int rows, cols, trios;
    public bool inprogress;
    /// <summary>
    /// One flag per verb entry, set when a trio of that verb is matched; choseverbs redraws flagged
    /// verbs.
    /// </summary>
    public bool[] done;
    /// <summary>
    /// Verb indices dealt this round, one per trio; a card's v field indexes into this array.
    /// </summary>
    public int[] picks;
    /// <summary>
    /// One colour per trio index, so it needs at least 8 entries for the largest layout.
    /// </summary>
    public Color32[] col;
    /// <summary>
    /// Card numbers picked in the current attempt; process judges them once three are held.
    /// </summary>
    public List<int> trio;

    void Start()
    {
        items = new List<GameObject>();
        init();
    }
    void Update()
    {
        keypresses();
        // hold stays set while three cards are up; process clears it, at once on a mismatch and
        // only after the animation on a match.
        if(flipped == 3){
            hold = true;
        }
        lookatcam();
    }
    public void lookatcam()
    {
        // Runs every frame so the cards and the current level's marker keep facing the camera as
        // it moves.
        container.transform.LookAt(Camera.main.transform);
        positions[dock].transform.LookAt(Camera.main.transform);
    }
    void keypresses()
    {

    }
    /// <summary>
    /// Counts finished levels among the five, stopping at 4; with levels 0, 1 and 3 at 10 it
    /// returns 3, and with all five finished it still returns 4.
    /// </summary>
    public int gethighest()
    {   
        int t = 0;
        for (int i = 0; i < 5; i++)
        {
            if (main.IRRcompleted[i] == 10 && t < 4)   
                t++;
        }
        return t;
    }
    /// <summary>
    /// Builds the verb table, clears done, and removes the fence and trigger of each level already
    /// completed 10 times.
    /// </summary>
    void init()
    {
        setverbs();
        done = new bool[verbs.Count];
        for (int i = 0; i < verbs.Count; i++)
        {
            done[i] = false;
        }
        trio = new List<int>();

        for (int i = 0; i < 5; i++)
        {
            if (main.IRRcompleted[i] == 10)
            {
                fences[i].SetActive(false);
                this.trigger_irregular[i].transform.gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Resets done when fewer unflagged verbs remain than trios to deal; with 84 entries, 80
    /// flagged and trios 5, free is 4, so every verb becomes available again.
    /// </summary>
    void clear_done_if_needed(int trios)
    {
        int free = verbs.Count;
        foreach (bool b in done) {
            if(b)
                free--;
        }
        if (trios > free)
        {
            done = new bool[verbs.Count];
        }
    }
    /// <summary>
    /// Fills picks with trios verb indices; IndexOf over the first i slots stops one round from
    /// dealing the same verb twice.
    /// </summary>
    public void choseverbs(int trios)
    {
        clear_done_if_needed(trios);
        
        picks = new int[trios];
        for (int i = 0; i < trios; i++)
        {
            int c = 0;
            // At most 30 draws per slot; after that the last draw is kept even if that verb is
            // done or already dealt this round.
            do
            {   
                c++;
                picks[i] = Random.Range(0, verbs.Count);
            } while ((done[picks[i]] || System.Array.IndexOf(picks, picks[i], 0, i) >= 0) && c < 30);
        }
    }
    /// <summary>
    /// Moves the card container to the marker of level nr and makes that level the one a finished
    /// round counts for.
    /// </summary>
    public void setpos(int nr)
    {
        dock = nr;
        container.transform.position = positions[nr].transform.position;
    }
    public void setallpositions(bool b)
    {
        for (int i = 0; i < 5; i++)
        {
            positions[i].SetActive(b);
        }
    }
    /// <summary>
    /// Shows marker 0 and the marker after level 0 and after each completed level; with
    /// IRRcompleted at 10, 10, 3, 0, 0 markers 0, 1 and 2 become active.
    /// </summary>
    void limitpositions()
    {
        positions[0].SetActive(true);
        for (int i = 0; i < 5; i++)
        {
            if (i == 0 || main.IRRcompleted[i] == 10)
            {
                if (i < 4)
                    positions[i + 1].SetActive(true);
            }
        }
    }
/// <summary>
/// Starts a round: clears old cards, hides the current marker and hints, deals verbs and places
/// cards. grid is a code of columns then rows, 33 to 55.
/// </summary>
public void genitems(int grid)
{
    cleanup();
    inprogress = true;
    limitpositions();
    positions[dock].SetActive(false);
    main.globalarrow.SetActive(false);
    main.globalclick.SetActive(false);
    main.ui_exam.SetActive(true);
    update_score();

    // a numbers placed cards in order, so each card's nr equals its index in items, which process
    // uses to find it again.
    int a = 0;
    List<int> exception = new List<int>();
    // True when cell r is not in exception, so that cell gets a card.
    bool checkexceptions(int r)
    {
        bool b = true;
        foreach (int e in exception)
        {
            if (e == r)
                b = false;
        }
        return b;
    }

    // Any other grid code leaves cols, rows and trios as they were and adds no exceptions.
    if (grid == 33)
    {
        cols = 3; rows = 3; trios = 3;
    }
    else if (grid == 43)
    {
        cols = 4; rows = 3; trios = 4;
    }
    else if (grid == 53)
    {
        cols = 5; rows = 3; trios = 5;
    }
    else if (grid == 54)
    {
        // 20 cells minus cells 7 and 12, rows 1 and 2 of the middle column, leave 18 cards, six
        // trios.
        cols = 5; rows = 4; trios = 6;
        exception.Insert(exception.Count, 7);
        exception.Insert(exception.Count, 12);
    }
    else if (grid == 55)
    {
        // 25 cells minus the centre cell 12 leave 24 cards, eight trios.
        cols = 5; rows = 5; trios = 8;
        exception.Insert(exception.Count, 12);
    }
    
    choseverbs(trios);

    items = new List<GameObject>();
    for (int i = 0; i < rows; i++)
    {
        for (int j = 0; j < cols; j++)
        {
            if (checkexceptions(i * cols + j))
            {
                // Offsets use integer division: with 5 columns, (5 - 1) / 2 is 2 and columns sit
                // at -2 to 2 spacings; with 4 columns it is 1, giving -1 to 2.
                Vector3 pos = new Vector3((j - (cols - 1) / 2) * spacingX, (i - (rows - 1) / 2) * spacingY, 0);
                Quaternion rot = Quaternion.identity;

                // Spawned at the container and then placed by localPosition, so the grid moves and
                // turns with the container.
                GameObject newObject = Instantiate(ori, container.transform.position, rot, container.transform);
                newObject.transform.localPosition = pos;
                newObject.SetActive(true);
                items.Insert(items.Count, newObject);
                newObject.GetComponent<irregular>().main = main;
                newObject.GetComponent<irregular>().nr = a;
                newObject.GetComponent<irregular>().EX_irregular = this;
                a++;
            }
        }
    }

    // b marks cards already given a verb form; each of the trios * 3 cards receives exactly one,
    // since that count equals items.Count.
    bool[] b = new bool[trios * 3];
    for (int i = 0; i < trios; i++)
    {
        for (int j = 0; j < 3; j++)
        {
            // Redraws until an unused card is found; this only ends because items holds trios * 3
            // cards.
            int r = Random.Range(0, trios * 3);
            while (b[r])
            {
                r = Random.Range(0, trios * 3);
            }
            b[r] = true;
            items[r].GetComponent<irregular>().canvas.GetComponent<Renderer>().material.SetColor("_Color", col[i]);
            items[r].GetComponent<irregular>().v = i;
            items[r].GetComponent<irregular>().vv = j;
            // Form j of the i-th dealt verb, so cards with equal v form one trio and vv tells
            // which of the three forms it shows.
            items[r].GetComponent<irregular>().txt = verbs[picks[i]][j];
            items[r].name = "item-" + i + "-" + j;
        }
    }

    lookatcam();
}

    /// <summary>
    /// Destroy takes effect at the end of the frame, and items is replaced rather than emptied by
    /// genitems.
    /// </summary>
    public void cleanup()
    {
        foreach (Transform child in container.transform)
        {
            Destroy(child.gameObject);
        }
    }
    /// <summary>
    /// Receives a clicked card's number; the third call judges the trio by comparing the cards' v
    /// values.
    /// </summary>
    public void process(int nr)
    {
        trio.Insert(trio.Count, nr);
        if (trio.Count == 3)
        {

            if (items[trio[0]].GetComponent<irregular>().v ==
    items[trio[1]].GetComponent<irregular>().v &&
    items[trio[0]].GetComponent<irregular>().v ==
    items[trio[2]].GetComponent<irregular>().v)
            {
                main.Audio.play_effect(main.Audio.chimes);
                for (int i = 0; i < 3; i++)
                {

                    Transform targ = items[trio[i]].transform;
                    // Lines matched cards up by form: vv 0 goes to +1.1 spacings, vv 1 to 0 and vv
                    // 2 to -1.1, all 6 units forward.
                    Vector3 vecx = new Vector3((-(items[trio[i]].GetComponent<irregular>().vv - 1) * spacingX * 1.1f), 0, 6);
                    DG.Tweening.Sequence s = DOTween.Sequence();
                    // Cards start 0.2 s apart and each waits 0.5 s moving and 1 s still, so the
                    // third finishes at 1.9 s.
                    s.AppendInterval(i * 0.2f).Append(targ.DOLocalMove(vecx, 0.5f)).AppendInterval(1.0f).AppendCallback(() =>
                    {
                        genfireworks(targ);
                    }
                    ).AppendCallback(() =>
                    {
                        targ.gameObject.SetActive(false);
                    }
                    ).AppendCallback(() =>
                    {
                        hold = false;
                    }
                    ).AppendCallback(() =>
                    {
                        flipped = 0;
                    }
                    );

                }
                // Marks the verb, not the card, so clear_done_if_needed and choseverbs see it as
                // used.
                done[picks[items[trio[0]].GetComponent<irregular>().v]] = true;
                // up runs at once; on the last trio its 2 second wait before checknextlevel
                // outlasts the 1.9 seconds the cards need, so they hide before cleanup destroys
                // them.
                up();
            }
            else
            {
                hold = false;
                flipped = 0;
                items[trio[0]].GetComponent<irregular>().turn(false);
                items[trio[1]].GetComponent<irregular>().turn(false);
                items[trio[2]].GetComponent<irregular>().turn(false);
            }
            // A new list starts the next attempt whatever the outcome.
            trio = new List<int>();
        }
    }
    /// <summary>
    /// Counts a matched trio; the round ends when score reaches trios.
    /// </summary>
    public void up()
    {
        score++;
        if (score == trios)
        {   
            // Completions stop at 10, and saving and the score bar update only when the count
            // rises.
            if(main.IRRcompleted[dock] < 10)
            {
                main.IRRcompleted[dock]++;
                main.SavePlayer();
                update_score();
            }
            // Shows the current marker again so the level can be restarted.
            positions[dock].SetActive(true);
            inprogress = false;
            DG.Tweening.Sequence s = DOTween.Sequence();
            s
             .AppendInterval(2f)
             .AppendCallback(() =>
             {
                 checknextlevel();
            });


        }
    }
    /// <summary>
    /// Resets the round state after the board is cleared, then shows hints or, if this level
    /// reached 10 completions, unlocks progress.
    /// </summary>
    public void checknextlevel(){
        cleanup();
        score = 0; flipped = 0; hold = false;
        // Level 0 not yet finished: point the arrow and click hint back at its marker.
        if(dock == 0 && main.IRRcompleted[0] < 10){
            main.setglobalarrow(true, positions[dock], new Vector3(0, 4, 0), Quaternion.Euler(0,0,0), "EX_irregular", 0);
            main.setglobalclick(true, positions[dock], new Vector3(0, 6, 0), false, Quaternion.Euler(0,0,0), new Vector3(0.5f,0.5f,0.5f), "---", 0);
        }
        if(main.IRRcompleted[dock] == 10){
            limitpositions();
            main.ui_exam.SetActive(false);
            fences[dock].SetActive(false);
            // Points at the next fence only when a next level exists and it is not finished.
            if(dock<fences.Length-1&&main.IRRcompleted[dock+1]<10){
                main.setglobalarrow(true, fences[dock+1], new Vector3(0, 6, 0), Quaternion.Euler(0,0,0), "EX_irregular", 0);
            }
            // Level 4 is the last one, so finishing it adds the big fireworks.
            if(dock == 4){
                DG.Tweening.Sequence s = DOTween.Sequence();
                s.AppendInterval(2f).AppendCallback(() =>
                {
                    bigfireworks();
                });
            }
             DG.Tweening.Sequence s2 = DOTween.Sequence();
            s2
             .AppendInterval(1f)
             .AppendCallback(() =>
             {
                 cam.defaultcam(1);
            });
        }
    }
    void genfireworks(Transform targ)
    {
        // Moves the scene object named fireworks onto the card before main plays its effect there.
        GameObject.Find("fireworks").transform.position = targ.position;
        main.gen_fireworks();
    }
    /// <summary>
    /// Spawns 20 copies of main.effects[3] around the player; integer Random.Range excludes its
    /// top, so x and z fall in -4 to 3 and y in 2 to 5.
    /// </summary>
    void bigfireworks()
    {
        for (int i = 0; i < 20; i++)
        {
            GameObject f = Instantiate(main.effects[3], main.playercontroller.player.transform.position + new Vector3(Random.Range(-4, 4), Random.Range(2, 6), Random.Range(-4, 4)), Quaternion.identity, container.transform);
            DG.Tweening.Sequence s = DOTween.Sequence();
            // Each copy plays its particle systems after its own random delay of up to 2.5
            // seconds.
            s.AppendInterval(Random.Range(0f, 2.5f)).AppendCallback(() =>
                {
                    foreach (GameObject e in f.GetComponent<effectobjects>().obj)
                    {
                        e.transform.GetComponent<ParticleSystem>().Play();
                    }
                }
            );
        }
        // After 3 seconds cleanup destroys the copies, which are children of container.
        DG.Tweening.Sequence s2 = DOTween.Sequence();
        s2
         .AppendInterval(3)
         .AppendCallback(() =>
         {
             cleanup();
        });


    }

    /// <summary>
    /// Shows the current level's completion count, 0 to 10, on the score bar and hides the text
    /// bar.
    /// </summary>
    public void update_score()
    {
        main.ui_exam.transform.Find("scorebar").GetComponent<scorebar>().setscore(main.IRRcompleted[dock]);
                main.ui_exam.transform.Find("textbar").gameObject.SetActive(false);
    }
    //Here you can set the string of verbs to not have to edit the data in Unity IDE.
    public void setverbs()
    {
    // Starts a new verb entry; the following insert123 calls fill it.
    void insertnew (){
        verbs.Insert(verbs.Count, new List<string>());
    }
    // Appends one form to the newest entry; genitems reads forms 0 to 2, so every entry needs
    // three.
    void insert123 (string str){
        verbs[verbs.Count-1].Insert(verbs[verbs.Count-1].Count, str);
    }
    // Each entry holds base form, past tense and past participle, in that order.
    verbs = new List<List<string>>(){};
    insertnew();
    insert123("be");insert123("was");insert123("been");
    insertnew();
    insert123("beat");insert123("beat");insert123("beaten");
    insertnew();
    insert123("become");insert123("became");insert123("become");
    insertnew();
    insert123("begin");insert123("began");insert123("begun");
    insertnew();
    insert123("bend");insert123("bent");insert123("bent");
    insertnew();
    insert123("bet");insert123("bet");insert123("bet");
    insertnew();
    insert123("bid");insert123("bid");insert123("bid");
    insertnew();
    insert123("bite");insert123("bit");insert123("bitten");
    insertnew();
    insert123("blow");insert123("blew");insert123("blown");
    insertnew();
    insert123("break");insert123("broke");insert123("broken");
    insertnew();
    insert123("bring");insert123("brought");insert123("brought");
    insertnew();
    insert123("build");insert123("built");insert123("built");
    insertnew();
    insert123("burn");insert123("burnt");insert123("burnt");
    insertnew();
    insert123("buy");insert123("bought");insert123("bought");
    insertnew();
    insert123("catch");insert123("caught");insert123("caught");
    insertnew();
    insert123("choose");insert123("chose");insert123("chosen");
    insertnew();
    insert123("come");insert123("came");insert123("come");
    insertnew();
    insert123("cost");insert123("cost");insert123("cost");
    insertnew();
    insert123("cut");insert123("cut");insert123("cut");
    insertnew();
    insert123("dig");insert123("dug");insert123("dug");
    insertnew();
    insert123("do");insert123("did");insert123("done");
    insertnew();
    insert123("draw");insert123("drew");insert123("drawn");
    insertnew();
    insert123("dream");insert123("dreamt");insert123("dreamt");
    insertnew();
    insert123("drive");insert123("drove");insert123("driven");
    insertnew();
    insert123("drink");insert123("drank");insert123("drunk");
    insertnew();
    insert123("eat");insert123("ate");insert123("eaten");
    insertnew();
    insert123("fall");insert123("fell");insert123("fallen");
    insertnew();
    insert123("feel");insert123("felt");insert123("felt");
    insertnew();
    insert123("fight");insert123("fought");insert123("fought");
    insertnew();
    insert123("find");insert123("found");insert123("found");
    insertnew();
    insert123("fly");insert123("flew");insert123("flown");
    insertnew();
    insert123("forget");insert123("forgot");insert123("forgotten");
    insertnew();
    insert123("forgive");insert123("forgave");insert123("forgiven");
    insertnew();
    insert123("freeze");insert123("froze");insert123("frozen");
    insertnew();
    insert123("get");insert123("got");insert123("gotten");
    insertnew();
    insert123("give");insert123("gave");insert123("given");
    insertnew();
    insert123("go");insert123("went");insert123("gone");
    insertnew();
    insert123("grow");insert123("grew");insert123("grown");
    insertnew();
    insert123("hang");insert123("hung");insert123("hung");
    insertnew();
    insert123("have");insert123("had");insert123("had");
    insertnew();
    insert123("hear");insert123("heard");insert123("heard");
    insertnew();
    insert123("hide");insert123("hid");insert123("hidden");
    insertnew();
    insert123("hit");insert123("hit");insert123("hit");
    insertnew();
    insert123("hold");insert123("held");insert123("held");
    insertnew();
    insert123("hurt");insert123("hurt");insert123("hurt");
    insertnew();
    insert123("keep");insert123("kept");insert123("kept");
    insertnew();
    insert123("know");insert123("knew");insert123("known");
    insertnew();
    insert123("lay");insert123("laid");insert123("laid");
    insertnew();
    insert123("lead");insert123("led");insert123("led");
    insertnew();
    insert123("learn");insert123("learnt");insert123("learnt");
    insertnew();
    insert123("leave");insert123("left");insert123("left");
    insertnew();
    insert123("lend");insert123("lent");insert123("lent");
    insertnew();
    insert123("let");insert123("let");insert123("let");
    insertnew();
    insert123("lie");insert123("lay");insert123("lain");
    insertnew();
    insert123("lose");insert123("lost");insert123("lost");
    insertnew();
    insert123("make");insert123("made");insert123("made");
    insertnew();
    insert123("mean");insert123("meant");insert123("meant");
    insertnew();
    insert123("meet");insert123("met");insert123("met");
    insertnew();
    insert123("pay");insert123("paid");insert123("paid");
    insertnew();
    insert123("put");insert123("put");insert123("put");
    insertnew();
    insert123("read");insert123("read");insert123("read");
    insertnew();
    insert123("ride");insert123("rode");insert123("ridden");
    insertnew();
    insert123("ring");insert123("rang");insert123("rung");
    insertnew();
    insert123("rise");insert123("rose");insert123("risen");
    insertnew();
    insert123("run");insert123("ran");insert123("run");
    insertnew();
    insert123("say");insert123("said");insert123("said");
    insertnew();
    insert123("see");insert123("saw");insert123("seen");
    insertnew();
    insert123("sell");insert123("sold");insert123("sold");
    insertnew();
    insert123("send");insert123("sent");insert123("sent");
    insertnew();
    insert123("show");insert123("showed");insert123("shown");
    insertnew();
    insert123("shut");insert123("shut");insert123("shut");
    insertnew();
    insert123("sing");insert123("sang");insert123("sung");
    insertnew();
    insert123("sink");insert123("sank");insert123("sunk");
    insertnew();
    insert123("sit");insert123("sat");insert123("sat");
    insertnew();
    insert123("sleep");insert123("slept");insert123("slept");
    insertnew();
    insert123("speak");insert123("spoke");insert123("spoken");
    insertnew();
    insert123("spend");insert123("spent");insert123("spent");
    insertnew();
    insert123("stand");insert123("stood");insert123("stood");
    insertnew();
    insert123("stink");insert123("stank");insert123("stunk");
    insertnew();
    insert123("swim");insert123("swam");insert123("swum");
    insertnew();
    insert123("take");insert123("took");insert123("taken");
    insertnew();
    insert123("teach");insert123("taught");insert123("taught");
    insertnew();
    insert123("tear");insert123("tore");insert123("torn");
    insertnew();
    insert123("tell");insert123("told");insert123("told");
    insertnew();
    insert123("think");insert123("thought");insert123("thought");
    insertnew();
    insert123("throw");insert123("threw");insert123("thrown");
    insertnew();
    insert123("wake");insert123("woke");insert123("woken");
    insertnew();
    insert123("wear");insert123("wore");insert123("worn");
    insertnew();
    insert123("win");insert123("won");insert123("won");
    insertnew();
    insert123("write");insert123("wrote");insert123("written");
    }
    /// <summary>
    /// Logs each verb entry on one line, forms separated by slashes.
    /// </summary>
    public void print_verbs()
    {
        for (int i = 0; i < verbs.Count; i++)
        {
            string s = "V = ";
            for (int j = 0; j < verbs[i].Count; j++)
            {
                s += verbs[i][j];
                s += " / ";
            }
            print(s);
        }
    }
    /// <summary>
    /// Turns the camera from the player toward the card container by tweening the camera offsets
    /// over one second.
    /// </summary>
    public void setaim()
{
    Vector3 camPos = Camera.main.transform.position;
    Vector3 playerPos = main.playercontroller.player.transform.position;
    Vector3 containerPos = container.transform.position;

    Quaternion originalRot = Quaternion.FromToRotation(camPos, containerPos);
    float originalAngleX = originalRot.eulerAngles.x;
    float originalAngleY = originalRot.eulerAngles.y;

    Vector3 dir1 = playerPos - camPos;  
    Vector3 dir2 = containerPos - camPos;

    Quaternion rotation1 = Quaternion.LookRotation(dir1, Vector3.up);
    Quaternion rotation2 = Quaternion.LookRotation(dir2, Vector3.up);

    // Rotation that carries the camera-to-player direction onto the camera-to-container direction.
    Quaternion relativeRotation = rotation2 * Quaternion.Inverse(rotation1);

    // Takes the quaternion's x and y components scaled by 180 as the target offsets.
    originalAngleX = relativeRotation.x * 180;
    originalAngleY = relativeRotation.y * 180;
    
    DG.Tweening.Sequence s = DOTween.Sequence();
    // Four joined tweens run together for one second; setbusy is held true on each update and
    // released on completion.
    s
    .Join(DOTween.To(() => main.playercontroller.COFAngleX, x => main.playercontroller.COFAngleX = x, 0, 1))
    .Join(DOTween.To(() => main.playercontroller.COFAngleY, x => main.playercontroller.COFAngleY = x, 0, 1))
    .Join(DOTween.To(() => main.playercontroller.CamOffTouchX, x => main.playercontroller.CamOffTouchX = x, originalAngleX, 1))
    .Join(DOTween.To(() => main.playercontroller.CamOffTouchY, x => main.playercontroller.CamOffTouchY = x, originalAngleY, 1))
    .OnUpdate(() => {
        main.playercontroller.setbusy(true, "-");
    })
    .OnComplete(() => {
        main.playercontroller.setbusy(false, "-");
    });
}
}
