// The main scene, built in code with the plainest objects: the player, the hall with its six
// trampolines and six level areas, the teleports, the irregular-verb area and the UI panels,
// wired as the scene wires them. Art is blank. Fields not set here are filled by build.wire.
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static build;

public static class scene_main
{
    /// <summary>
    /// Index i labels trampoline i+1, so trampoline1 reads "Simple Present".
    /// </summary>
    static readonly string[] tenses = { "Simple Present", "Simple Past", "Present Perfect", "Present Continuous", "Future will", "Future going to" };

    public static void build()
    {
        // The player, its camera and helpers.
        var processor = obj("PROCESSOR");
        // main, playercontroller, JSON_handler and quickjump share the PROCESSOR root, where
        // host.playercontroller looks them up.
        var main = processor.AddComponent<main>();
        var pc = processor.AddComponent<playercontroller>();
        var json = processor.AddComponent<JSON_handler>();
        processor.AddComponent<quickjump>();
        main.playercontroller = pc;
        main.JSON_handler = json;
        main.version = 0;
        pc.main = main;

        var player = obj("player", null, 0, 1, 0);
        pc.RBplayer = player.AddComponent<Rigidbody>();
        player.AddComponent<CapsuleCollider>();
        // The scale of 1, 2, 1 stretches the player's capsule to twice its height.
        player.transform.localScale = new Vector3(1, 2, 1);
        obj("blender", player).AddComponent<Animator>();
        pc.monsters = new[] { player };
        pc.player = player; // main.Awake reaches it (progressive start) before playercontroller.Start
        pc.helper_container = obj("helper_container", player);
        obj("blender", pc.helper_container).AddComponent<Animator>();
        pc.camholder = obj("camholder");
        var camera = obj("Main Camera", pc.camholder, 0, 2, -6);
        // The tag lets Camera.main find this camera.
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        pc.aim = obj("aim", pc.camholder);
        obj("cambox");
        // The safenet sits 50 below the hall's floor.
        obj("safenet", null, 0, -50, 0);
        obj("fireworks").AddComponent<ParticleSystem>();

        // The hall: start point, teleports, trampolines.
        var startpoint = add<gamestartpoint>("gamestartpoint");
        startpoint.startspot = obj("startspot", startpoint.gameObject, 0, 1, 0);
        startpoint.intro = intro();
        startpoint.loginbar = add<loginbar>("loginbar", null, 0, 0, 5);
        main.gamestartpoint = startpoint;
        // Seven teleports, tp0 to tp6, are placed 100 apart on x, starting at x 0. tp1 to tp6
        // share x with level1 to level6, which sit at (i+1)*100.
        main.teleports = Enumerable.Range(0, 7).Select(i => obj("tp" + i, null, i * 100, 1, 0)).ToArray();

        var hall = obj("hall");
        main.trampolines = new GameObject[6];
        main.testarea = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            // The trampolines stand on a circle of radius 20, 60 degrees apart. i=0 stands at (0,
            // 0, 20) and i=1 at about (17.3, 0, 10).
            float angle = i * 60 * Mathf.Deg2Rad;
            var t = add<trampoline>("trampoline" + (i + 1), hall, 20 * Mathf.Sin(angle), 0, 20 * Mathf.Cos(angle));
            t.nr = i;
            t.spring = obj("spring", t.gameObject);
            obj("plateau", t.spring).AddComponent<MeshRenderer>();
            t.pillar = obj("pillar", t.gameObject, 0, 2, 0);
            t.pillar.AddComponent<MeshRenderer>();
            t.ball = obj("ball", t.gameObject, 0, 4, 0);
            t.ball.AddComponent<MeshRenderer>();
            foreach (var n in new[] { "nr_front", "nr_back", "nr_pillar", "level_front", "level_back" })
                typeof(trampoline).GetField(n).SetValue(t, text3d(n, t.gameObject, n.StartsWith("level") ? tenses[i] : ""));
            main.trampolines[i] = t.gameObject;
            main.testarea[i] = level(main, i);
            // The level is built before its trampoline's target is set, because the target is that
            // level's start spot.
            t.target = main.testarea[i].GetComponent<level>().levelStartSpot;
        }

        // ui runs first because the builders after it read what it made: scene_account reads
        // main.LOGIN, and scene_irregular reads main.effects. audio must come before
        // scene_exercise, which walks main.Audio.Voices.VOICE_X.
        ui(main, pc);
        scene_account.build(main);
        main.Audio = audio(main);
        scene_extras.build(main);
        scene_world.build(main, pc);
        // scene_irregular gives effects 0 and 3 their fireworks. scene_exercise then replaces
        // effects 0 to 2 with its own objects, so only effect 3 keeps the irregular area's
        // fireworks.
        scene_irregular.build(main, pc);
        scene_exercise.build(main);
        // wire runs after every builder, so it fills only the serialized fields that none of them
        // set.
        wire("main");
        var login = UnityEngine.Object.FindObjectsOfType<LOGIN>().First();
        var url = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
        // An unset or empty GAME_SERVER_URL leaves url_server as it was. A value without a
        // trailing slash gets one appended.
        if (!string.IsNullOrEmpty(url)) login.url_server = url.EndsWith("/") ? url : url + "/";
    }

    // The intro's hands and spots: each hand's background slides while the hand fades in.
    static intro intro()
    {
        var intro = add<intro>("intro");
        // Each name is both a child object and a public field of intro, set through reflection.
        // Each hand gets a CanvasGroup to fade and a background child.
        foreach (var n in new[] { "hand_sideways", "hand_right", "hand_left", "hand_updown", "hand_up", "hand_down", "spot_jump", "spot_joystick" })
        {
            var hand = obj(n, intro.gameObject);
            hand.AddComponent<CanvasGroup>();
            obj("background", hand);
            typeof(intro).GetField(n).SetValue(intro, hand);
        }
        return intro;
    }

    static GameObject text3d(string name, GameObject parent, string text)
    {
        var go = obj(name, parent);
        go.AddComponent<TextMeshPro>().text = text;
        return go;
    }

    // A level area: its spot, info sign and the airbeds' spawner.
    static GameObject level(main main, int i)
    {
        // Levels stand alone at x 100 to 600. L is zero-based, so level1 has L 0.
        var lvl = add<level>("level" + (i + 1), null, (i + 1) * 100, 0, 0);
        lvl.L = i;
        lvl.content = obj("content", lvl.gameObject);
        lvl.arrow = obj("arrow", lvl.gameObject);
        // The start spot is 10 behind the level's origin and the end spot 40 ahead. trampolineback
        // is 15 behind.
        lvl.levelStartSpot = obj("levelStartSpot", lvl.gameObject, 0, 1, -10);
        lvl.levelEndSpot = obj("levelEndSpot", lvl.gameObject, 0, 1, 40);
        lvl.trampolineback = obj("trampolineback", lvl.gameObject, 0, 0, -15);
        lvl.spawner = obj("spawner", lvl.content, 0, 0, 10);
        // Each of the six levels makes its own airbed under the inactive prefabs root. All six are
        // named luchtbed, so a path needs #N to reach any but the first.
        lvl.spawnobject = airbed(prefabs("main"));
        var spot = add<spot_handler>("spot", lvl.content, 0, 0, 0);
        spot.level = i;
        // The spot handler's spot is its own object.
        spot.spot = spot.gameObject;
        spot.prep = obj("prep", lvl.content, 0, 1, 3);
        spot.info = obj("info", lvl.content, 5, 0, 0);
        var info = spot.info.AddComponent<infolevel>();
        info.level = i;
        info.nr = text3d("nr", spot.info, "").GetComponent<TextMeshPro>();
        spot.walkback_point1 = obj("walkback_point1", lvl.content, 0, 1, -3);
        spot.walkback_point2 = obj("walkback_point2", lvl.gameObject, 0, 1, -8);
        lvl.spot_handler = spot;
        return lvl.gameObject;
    }

    // The airbed prefab: a pad with its word on _TMP.
    static GameObject airbed(GameObject parent)
    {
        var bed = obj("luchtbed", parent);
        var script = bed.AddComponent<luchtbed_script>();
        bed.AddComponent<BoxCollider>();
        script.BGobject = obj("BG", bed);
        // The word shows on the _TMP child; BG is a plain child behind it.
        script._tekst = text3d("_TMP", bed, "").GetComponent<TextMeshPro>();
        return bed;
    }

    static Audio audio(main main)
    {
        var audio = add<Audio>("Audio");
        // The default volume is set to half.
        audio.defaultvolume = 0.5f;
        audio.main = main;
        var voices = add<Voices>("Voices", audio.gameObject);
        voices.Audio = audio;
        audio.Voices = voices;
        // Two voices are made, female then male. scene_exercise fills the clips of both.
        voices.VOICE_X = new[] { add<VOICE_X>("female", voices.gameObject), add<VOICE_X>("male", voices.gameObject) };
        return audio;
    }

    static void ui(main main, playercontroller pc)
    {
        var canvas = obj("Canvas");
        main.ui_message = obj("ui_message", canvas);
        // Both message panels nest their text as bar/rec/txt, so the path to it is
        // ui_message/bar/rec/txt.
        label("txt", obj("rec", obj("bar", main.ui_message)));
        main.ui_message_large = obj("ui_message_large", canvas);
        label("txt", obj("rec", obj("bar", main.ui_message_large)));
        main._tekst_UI = label("_tekst_UI", canvas);
        main.BLOCKER = obj("BLOCKER", canvas);

        // The controls.
        main.ui_controls = obj("ui_controls", canvas);
        // The two control containers sit 300 left and right of centre and 200 down.
        pc.container_1 = obj("container_1", main.ui_controls, -300, -200);
        pc.container_2 = obj("container_2", main.ui_controls, 300, -200);
        pc.GOjs = obj("joystick", pc.container_1, 0, 0);
        pc.LeftJoystick = pc.GOjs.AddComponent<FixedJoystick>();
        pc.GOjump = obj("jumpbutton", pc.container_2);
        var jump = pc.GOjump.AddComponent<Button>();
        // The jump button calls pc.jump first and then tells the intro that a jump was made, in
        // the order the listeners are added.
        jump.onClick.AddListener(pc.jump);
        jump.onClick.AddListener(main.gamestartpoint.intro.trigger_checked_jump);
        main.gamestartpoint.intro.jumpbutton = pc.GOjump;
        main.gamestartpoint.intro.joystick = pc.GOjs;
        main.gamestartpoint.intro.joystickscript = pc.LeftJoystick;
        main.ui_toucharea = obj("ui_toucharea", canvas);
        // The touch area holds the field that swipe drives.
        pc.Touchfield = main.ui_toucharea.AddComponent<FixedTouchField>();

        // The overview of the scores.
        var overview = add<ui_overview>("ui_overview", canvas);
        main.ui_overview = overview.gameObject;
        overview.main = main;
        // The six balls are ball0 to ball5. Each gets a black and a white label and a colour
        // image.
        overview.balls = row("ball", overview.gameObject, 6);
        foreach (var b in overview.balls)
        {
            label("txt black", b); label("txt white", b);
            obj("col", b).AddComponent<Image>();
        }
        // Colour i has red 40*i: ball 0 gets 0 and ball 5 gets 200.
        overview.colors = Enumerable.Range(0, 6).Select(i => new Color32((byte)(40 * i), 128, 200, 255)).ToArray();
        // The five recs, scorebars, completed markers and delete boxes match by index 0 to 4.
        overview.recs = row("rec", overview.gameObject, 5, 0, typeof(Image));
        overview.scorebar = Enumerable.Range(0, 5).Select(i => scorebar("scorebar" + i, overview.gameObject).gameObject).ToArray();
        overview.completedelement = row("completed", overview.gameObject, 5);
        overview.deleteboxes = obj("deleteboxes", overview.gameObject);
        overview.box = row("box", overview.deleteboxes, 5);
        overview.tense = label("tense", overview.gameObject);

        // The exam bar, the stage chooser, the second chance.
        main.ui_exam = obj("ui_exam", canvas);
        scorebar("scorebar", main.ui_exam);
        label("textbar", main.ui_exam);
        var stage = add<UI_stage>("ui_stage", canvas);
        main.ui_stage = stage.gameObject;
        // The five stage buttons are but0 to but4. scene_exercise binds the first four to stages
        // and the fifth to button_stage_5.
        stage.buts = row("but", stage.gameObject, 5);
        stage.pics = obj("pics", stage.gameObject);
        foreach (var n in new[] { "emo1", "emo2", "emo3", "emo4" }) obj(n, stage.pics).AddComponent<Image>();
        foreach (var n in new[] { "txt1", "txt2", "txt3", "txt3b", "txt4", "txt4b" }) label(n, stage.pics);
        stage.completedelement = row("completed", stage.gameObject, 5);
        var second = add<ui_secondchance>("ui_secondchance", canvas);
        main.ui_secondchance = second.gameObject;
        // The second-chance panel has three circles and three crosses.
        second.circ = row("circ", second.gameObject, 3);
        second.x = row("x", second.gameObject, 3);

        // The spinner.
        main.ui_spin = obj("ui_spin", canvas);
        obj("Button", main.ui_spin);
        obj("black", main.ui_spin).AddComponent<Image>();
        for (int i = 1; i <= 4; i++)
        {
            var circ = obj("circ", obj("SPIN " + i, main.ui_spin));
            obj("spin", circ);
            var final = obj("final", circ);
            label("txt", final);
            // Only SPIN 4 gets the emo0 to emo3 icons, which scene_exercise labels with the
            // sentence types.
            if (i == 4) row("emo", final, 4);
        }
        main.ui_spin_small = obj("ui_spin_small", canvas);
        foreach (var dot in row("dot", obj("dots", obj("empty", obj("click", main.ui_spin_small))), 4))
            obj("black", dot).AddComponent<Image>();
        obj("arrow", obj("icon", main.ui_spin_small));

        main.ui_pill = obj("ui_pill", canvas);
        main.ui_tutorial = row("ui_tutorial", canvas, 2);
        main.ui_explain = row("ui_explain", canvas, 24);
        main.ui_explainC = row("ui_explainC", canvas, 24);
        // All fifty explain and tutorial panels get an explainshandler and the same A, B and AB
        // children.
        foreach (var e in main.ui_explain.Concat(main.ui_explainC).Concat(main.ui_tutorial))
        {
            e.AddComponent<explainshandler>();
            obj("A", e); obj("B", e); obj("AB", e);
        }

        // The menu and the login panel.
        var menu = add<MAINMENU>("UI_MAINMENU", canvas);
        main.UI_MAINMENU = menu.gameObject;
        menu.gameObject.AddComponent<ui_menu>();
        // The menu has four sub pages, sub0 to sub3. The contract and progressive toggles sit on
        // sub0.
        menu.sub = row("sub", menu.gameObject, 4);
        var login = add<LOGIN>("LOGIN", canvas);
        main.LOGIN = login;
        main.teachermsg = add<ui_msg>("teachermsg", canvas);
        main.toggle_contract = add<Toggle>("toggle_contract", menu.sub[0]);
        main.toggle_progressive = add<Toggle>("toggle_progressive", menu.sub[0]);
        // Four effects are kept under the inactive prefabs root, each with a ParticleSystem.
        main.effects = row("effect", prefabs("main"), 4, 0, typeof(ParticleSystem));
    }

    static scorebar scorebar(string name, GameObject parent)
    {
        var bar = add<scorebar>(name, parent);
        // Each scorebar has ten checkboxes, checkbox0 to checkbox9. scene_exercise later gives
        // every checkbox its grey, yellow, red and checkmark parts.
        bar.obj = Enumerable.Range(0, 10).Select(i =>
        {
            var box = add<checkbox>("checkbox" + i, bar.gameObject);
            return box.gameObject;
        }).ToArray();
        return bar;
    }
}
