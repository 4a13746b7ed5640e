// The sentence exercise's part of the main scene (jobs 5 and 6): the level areas' spot, info
// sign, prize spots and airbed layout, the scorebars' checkboxes, the stage buttons, the
// effects, and the voice clips named by word (the inspector's lists). Art is blank.
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static build;

public static class scene_exercise
{
    public static void build(main main)
    {
        foreach (var area in main.testarea) level(area.GetComponent<level>(), main);
        foreach (var box in main.ui_exam.transform.parent.GetComponentsInChildren<checkbox>(true))
        {
            box.grey = obj("grey", box.gameObject);
            box.yellow = obj("yellow", box.gameObject);
            box.red = off(obj("red", box.gameObject));
            box.red.AddComponent<Image>();
            box.checkmark = obj("checkmark", box.yellow);
        }
        var stage = main.ui_stage.GetComponent<UI_stage>();
        for (int i = 0; i < 4; i++)
        {
            int n = i;
            stage.buts[i].AddComponent<Button>().onClick.AddListener(() => main.close_ui_stage(n));
        }
        stage.STAGE = obj("STAGE", stage.gameObject);
        stage.CHOICE = obj("CHOICE", stage.gameObject);
        stage.CHOICEnormal = obj("CHOICEnormal", stage.CHOICE);
        stage.CHOICEexam = obj("CHOICEexam", stage.CHOICE);
        // The fifth button explains the stage in progress; a finished level chooses stages or the exam.
        stage.buts[4].AddComponent<Button>().onClick.AddListener(main.button_stage_5);
        stage.CHOICEexam.AddComponent<Button>().onClick.AddListener(() => main.close_ui_stage(5));
        stage.CHOICEnormal.AddComponent<Button>().onClick.AddListener(() => { stage.showhideCHOICE(false); stage.showhideSTAGE(true); });
        // The overview's buttons: a ball picks the level, delete shows the boxes, a box clears one score.
        var ov = main.ui_overview.GetComponent<ui_overview>();
        for (int i = 0; i < ov.balls.Length; i++)
        {
            int n = i;
            ov.balls[i].AddComponent<Button>().onClick.AddListener(() => ov.showlevel(n));
            if (i < ov.box.Length) ov.box[i].AddComponent<Button>().onClick.AddListener(() => ov.clearprogress(n));
        }
        ov.deletebutton = obj("deletebutton", ov.gameObject);
        ov.deletebutton.AddComponent<Button>().onClick.AddListener(ov.toggledeleteboxes);
        add<Button>("close", ov.gameObject).onClick.AddListener(() => main.show_ui_overview(false));
        foreach (var t in main.ui_tutorial) t.SetActive(false);
        // The sentence types' icons, labelled in place of their art.
        var types = main.ui_spin.transform.Find("SPIN 4/circ/final");
        string[] names = { "statement", "negative", "question", "negative question" };
        for (int i = 0; i < 4; i++) add<TextMeshProUGUI>("label", types.Find("emo" + i).gameObject).text = names[i];
        main.effects[0] = effect("fireworks effect", 3);
        main.effects[1] = obj("capsules");
        var capsules = main.effects[1].AddComponent<dropcapsules>();
        capsules.ori = obj("capsule", prefabs("main"));
        capsules.ori.AddComponent<Rigidbody>();
        main.effects[2] = effect("splash", 1);
        foreach (var v in main.Audio.Voices.VOICE_X) voices(v);
    }

    static GameObject effect(string name, int parts)
    {
        var go = obj(name);
        go.AddComponent<effectobjects>().obj = row("particles", go, parts, 0, typeof(ParticleSystem));
        return go;
    }

    // The airbeds' layout: three a row, rows forward and rising; the pads swing in place.
    static void level(level lvl, main main)
    {
        var spot = lvl.spot_handler;
        var info = spot.info.GetComponent<infolevel>();
        info.target = spot.gameObject;
        info.riseup = 3;
        spot.prize = obj("prize", lvl.content, 0, 1, 35);
        spot.prizeend = obj("prizeend", lvl.gameObject, 0, 1, 45);
        lvl.hor = 3; lvl.ver = 5; lvl.ztilt = 0.3f; lvl.jumpup = 2;
        lvl.doswing = true; lvl.swingY = 0.2f; lvl.dowave = true; lvl.magnet = true; lvl.scaletotext = true;
        lvl.textcolor = Color.blue; lvl.textcolornext = Color.black;
        lvl.camPosLevel1 = new Vector3(0, 3, -8); lvl.camPosLevel2 = new Vector3(0, 5, -8); lvl.camPosLevel3 = new Vector3(0, 4, -6);
        var bed = lvl.spawnobject;
        bed.AddComponent<Rigidbody>();
        if (lvl.L != 2) return;
        // Level 3's pads hang from four ropes to the posts (extras).
        lvl.extras = row("post", lvl.content, 4);
        var lines = bed.AddComponent<swinglines>();
        lines.l1a = obj("l1a", bed).transform; lines.l1b = obj("l1b", bed).transform;
        lines.l2a = obj("l2a", bed).transform; lines.l2b = obj("l2b", bed).transform;
    }

    // One clip a word, named as main.audiostring keys it; a word that ends a question also has
    // its "-" clip.
    static readonly string[] persons = { "i", "you", "he", "she", "we", "they" };
    static readonly string[] verbs = { "work", "walk", "clean", "laugh", "paint", "play" };
    static readonly string[] times = { "everyday", "frequently", "always", "usually", "yesterday", "lastweek", "5minutesago", "thismorning",
        "recently", "lately", "already", "yet", "rightnow", "atthemoment", "currently", "tomorrow", "nextweek", "soon", "onfriday", "thissunday", "intheevening" };
    static readonly string[] aux = { "do", "does", "dont", "doesnt", "did", "didnt", "have", "has", "havent", "hasnt", "am", "is", "are", "isnt", "arent", "will", "wont", "goingto" };
    static readonly string[] other = { "not", "im", "youre", "hes", "shes", "were", "theyre", "ive", "youve", "weve", "theyve", "ill", "youll", "hell", "shell", "well", "theyll" };

    static void voices(VOICE_X v)
    {
        AudioSource clip(string name) => add<AudioSource>(name, v.gameObject);
        v.L_P = persons.Select(clip).ToList();
        v.L_V = verbs.SelectMany(w => new[] { w, w + "s", w + "ed", w + "ing" }).SelectMany(w => new[] { w, w + "-" }).Select(clip).ToList();
        v.L_T = times.SelectMany(w => new[] { w, w + "-" }).Select(clip).ToList();
        v.L_A = aux.Select(clip).ToList();
        v.L_O = other.Select(clip).ToList();
    }
}
