// The main scene's world and its controls: navigator and helper, the trampolines' and the
// jump-back springs' inspector values, the teleports' redirect triggers, the quick jumps and the
// sas panel, the small buttons (ui_pill), the audio panel, the menu with its pages and
// confirmation, and the explanation panels' buttons. Called from scene_main.build.
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static build;

public static class scene_world
{
    public static void build(main main, playercontroller pc)
    {
        var player = pc.monsters[0];
        var hall = main.trampolines[0].transform.parent.gameObject;
        var canvas = main.ui_message.transform.parent.gameObject;
        pc.navigator_container = obj("navigator_container", pc.camholder);
        pc.navigator = obj("navigator", pc.navigator_container);
        pc.helper = obj("helper", pc.helper_container);
        pc.GOjs.AddComponent<eventtrigger>().up.AddListener(pc.mouseup);
        main.globalarrow = obj("globalarrow");
        main.globalclick = obj("globalclick");

        // The trampolines throw the player onto the level; each level's jump-back springs lead
        // home to the hall.
        for (int i = 0; i < 6; i++)
        {
            var t = main.trampolines[i].GetComponent<trampoline>();
            t.force = 12; t.time = 2;
            t.arrowplacement = obj("arrowplacement", t.gameObject, 0, 5, 0);
            t.clickplacement = obj("clickplacement", t.gameObject, 0, 1, 0);
            var back = main.testarea[i].GetComponent<level>().trampolineback;
            var jb = back.AddComponent<jumpback>();
            jb.force = 8; jb.time = 1.5f;
            jb.endspot = obj("landing" + (i + 1), hall, t.transform.localPosition.x * 0.5f, 1, t.transform.localPosition.z * 0.5f);
            jb.springs = Enumerable.Range(0, 3).Select(n =>
            {
                var s = obj("spring" + n, back, 0, 0, -15 * n);
                s.AddComponent<BoxCollider>().isTrigger = true;
                s.AddComponent<springtrigger>();
                var sp = s.AddComponent<spring>();
                sp.obj_plateau = obj("plateau", s, 0, 1, 0);
                sp.obj_spring = obj("spring", s);
                return s;
            }).ToArray();
        }
        var pad = add<launch>("launch", hall, 0, 0, 40);
        pad.force = 10; pad.time = 2;
        pad.endspot = obj("launchend", null, 0, 20, 80);

        // The teleports are savepoints: walking in saves the location; from the hall the
        // navigator points at trampoline 1, in a level at its spot.
        for (int i = 0; i < main.teleports.Length; i++)
        {
            var r = main.teleports[i].AddComponent<redirect>();
            main.teleports[i].AddComponent<BoxCollider>().isTrigger = true;
            r.savelocation = true; r.dosavepoint = true; r.savepoint = i;
            r.navigatoraim = i == 0 ? main.trampolines[0] : main.testarea[i - 1].GetComponent<level>().spot_handler.gameObject;
            r.messagetext = i == 0 ? "jump to a level" : "click the spot";
        }

        var qj = main.GetComponent<quickjump>();
        main.ui_quickjumps = off(obj("ui_quickjumps", canvas));
        for (int i = 0; i < main.teleports.Length; i++) { int n = i; button("tp" + n, main.ui_quickjumps, () => qj.jump(n)); }
        var sas = add<sas>("sas", canvas);
        sas.bar1 = obj("bar1", sas.gameObject);
        sas.bar2 = obj("bar2", sas.gameObject);

        // The small buttons and the audio panel.
        var menu = main.UI_MAINMENU.GetComponent<MAINMENU>();
        var pill = main.ui_pill;
        button("menu", pill, () => menu.showhide_mainmenu(true));
        button("swap", pill, pc.swapcontrols);
        button("quickjumps", pill, main.quickjumps);
        main.ui_quit = button("ui_quit", pill, main.quit).gameObject;
        var settings = obj("settings", canvas);
        pill.AddComponent<ui_pill>().settings = settings;
        var uiaudio = add<ui_Audio>("audio", pill);
        uiaudio.settings = settings;
        button("audio", uiaudio.gameObject, uiaudio.togglesettings);
        var audio = main.Audio;
        audio.settings = settings;
        audio.effectstoggle = add<Toggle>("effectstoggle", settings);
        audio.silenttoggle = add<Toggle>("silenttoggle", settings);
        audio.voicetoggle = add<Toggle>("voicetoggle", settings);
        audio.volumeSlider = add<Slider>("volumeSlider", settings);
        button("up", settings, audio.volume_up);
        button("down", settings, audio.volume_down);
        var voices = audio.Voices;
        voices.voicetypes = obj("voicetypes", settings);
        voices.radiobutton_female = obj("radiobutton", button("female", voices.voicetypes, voices.setfemale).gameObject);
        voices.radiobutton_male = obj("radiobutton", button("male", voices.voicetypes, voices.setmale).gameObject);

        // The menu: its pages, the confirmation shared by both menu scripts, the buttons.
        var ui_menu = menu.GetComponent<ui_menu>();
        off(menu.gameObject);
        menu.grey = obj("grey", menu.gameObject);
        menu.logo = obj("logo", menu.gameObject);
        menu.versionnumber = label("versionnumber", menu.gameObject);
        button("close", menu.gameObject, () => menu.showhide_mainmenu(false));
        for (int i = 0; i < menu.sub.Length; i++)
        {
            int n = i;
            button("page" + n, menu.gameObject, () => menu.showsub(n));
            button("back", menu.sub[n], menu.hidesubs, () => menu.grey.SetActive(false), menu.back);
        }
        button("reset", menu.sub[0], main.reset);
        button("startpoint", menu.sub[0], main.startpoint);
        button("quit", menu.sub[0], main.quit);
        var confirmation = off(obj("confirmation", canvas));
        menu.confirmation = ui_menu.confirmation = confirmation;
        menu.confirmationtext = ui_menu.confirmationtext = label("confirmationtext", confirmation);
        button("yes", confirmation, ui_menu.confirm);
        button("no", confirmation, ui_menu.cancel);

        // The explanation panels: an OK button on each page, bound to explains.OnClicked(itself).
        foreach (var e in main.ui_explain.Concat(main.ui_explainC).Concat(main.ui_tutorial))
        {
            var ex = e.AddComponent<explains>();
            foreach (var page in new[] { "A", "B", "AB" })
            {
                var ok = add<Button>("ok", e.transform.Find(page).gameObject);
                ok.onClick.AddListener(() => ex.OnClicked(ok));
            }
        }
    }

}

// Unity's EventTrigger as the scene sets it on the joystick: pointer up calls its binding.
public class eventtrigger : MonoBehaviour, IPointerUpHandler
{
    public UnityEvent up = new UnityEvent();
    public void OnPointerUp(PointerEventData e) => up.Invoke();
}
