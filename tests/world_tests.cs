using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Jobs 2, 3, 4, 7 and 8 played through the example's scene, then the rules they rest on.
public class world_tests
{
    static readonly string[] intro = { "enter gamestartpoint", "swipe 30 0", "swipe -30 0", "swipe 0 30", "swipe 0 -30", "click Canvas/ui_controls/container_2/jumpbutton", "stick 0 1 1" };
    static string message => testhost.find("Canvas/ui_message/bar/rec/txt").GetComponent<TMPro.TMP_Text>().text;
    static trampoline pad(int i) => testhost.main.trampolines[i].GetComponent<trampoline>();
    static Vector3 at(string path) => testhost.find(path).transform.position;
    static Vector3 player => testhost.pc.player.transform.position;
    static void near(Vector3 a, Vector3 b) => Assert.True(Vector3.Distance(a, b) < 0.01f, a + " is not " + b);

    [Fact]
    public void intro_steps_on_with_each_swipe_then_jump_and_stick_and_is_saved()
    {
        testhost.fresh();
        var seen = intro.Select(c => { testhost.play(c); return message; }).ToList();
        Assert.Equal(new[] { "swipe/look right", "swipe/look left", "swipe/look up", "swipe/look down", "click jump", "press-hold/ walk around", "click level 1" }, seen);
        Assert.True(pad(0).activated);
        Assert.Same(testhost.main.trampolines[0], testhost.pc.navigatoraim);
        testhost.restart();
        Assert.True(testhost.main.introcompleted);
        Assert.DoesNotContain("Exception", testhost.logged);
    }

    [Fact]
    public void moving_walks_jumps_orbits_swaps_and_teleports()
    {
        testhost.fresh();
        testhost.play(intro);
        testhost.restart(); // no physics here: a jump never lands, so walking is tried before one
        testhost.play("enter gamestartpoint");
        var pc = testhost.pc;
        var cam = Camera.main.transform;
        var walked = new List<(Vector3 v, float yaw, string state)>();
        System.Action look = () => walked.Add((pc.RBplayer.velocity, cam.rotation.eulerAngles.y, pc.ConsoleToGUI._tekst2.text));
        Engine.onupdate += look;
        testhost.play("stick 1 0 0.5");
        Engine.onupdate -= look;
        var (v, yaw, state) = walked[walked.Count - 2];
        near(v, Quaternion.AngleAxis(yaw, Vector3.up) * new Vector3(10, 0, 0));
        Assert.EndsWith("walk by playercontroller update 3", state);
        Assert.Equal(Vector3.zero, pc.RBplayer.velocity);
        Assert.EndsWith("idle by playercontroller mouseup", pc.ConsoleToGUI._tekst2.text);
        Vector3 behind() { var o = cam.position - pc.player.transform.position; return new Vector3(o.x, 0, o.z); }
        var start = behind();
        testhost.play(Enumerable.Repeat("stick 0 -1 0.1", 8).ToArray()); // the player turns back and the camera swings round behind it
        Assert.True(Vector3.Angle(start, behind()) > 150, start + " " + behind());

        int jumps() => pc.RBplayer.forces.Count(f => f.force.y == 11);
        testhost.play("key J", "click Canvas/ui_controls/container_2/jumpbutton");
        Assert.Equal(2, jumps());
        pc.player.transform.position += Vector3.up; // in the air, as physics would have it
        testhost.play("key J");
        Assert.Equal(2, jumps());
        pc.RBplayer.velocity = new Vector3(0, 3, 0); // rising, on frames with no physics step
        testhost.play("wait 0.1", "key J");
        Assert.Equal(2, jumps());
        pc.RBplayer.velocity = Vector3.zero;

        var before = cam.localPosition;
        testhost.play("swipe 100 0");
        Assert.True(Vector3.Angle(new Vector3(before.x, 0, before.z), new Vector3(cam.localPosition.x, 0, cam.localPosition.z)) > 5);
        testhost.play("click Canvas/ui_pill/swap");
        Assert.Same(pc.container_2.transform, pc.GOjs.transform.parent);

        pc.player.transform.position = new Vector3(0, -60, 0);
        testhost.play("wait 0.1");
        near(player, at("gamestartpoint/startspot"));
        testhost.play("call PROCESSOR quickjump.jump 4");
        near(player, at("tp4"));
        testhost.play("key Alpha2");
        near(player, at("tp2"));
        testhost.play("enter tp2");
        Assert.Equal(2, SaveSystem.LoadPlayer().savepoint);
        Assert.Equal(at("tp2").x, SaveSystem.LoadPlayer().LastPosition[0]);
    }

    [Fact]
    public void trampoline_opens_launches_to_the_level_and_the_springs_bring_the_player_home()
    {
        testhost.fresh();
        testhost.play(intro);
        testhost.play("click hall/trampoline2", "wait 1");
        Assert.True(pad(1).ball.activeSelf);
        testhost.play("click hall/trampoline1", "wait 1.2");
        Assert.False(pad(0).ball.activeSelf);
        Assert.False(pad(0).pillar.activeSelf);
        testhost.play("click hall/trampoline1", "wait 2.5");
        near(player, at("hall/trampoline1"));
        testhost.play("enter hall/trampoline1", "wait 6");
        near(player, at("level1/levelStartSpot"));
        Assert.True(testhost.main.testarea[0].GetComponent<level>().spot_handler.clickable);

        testhost.main.completed[0] = new[] { 10, 10, 10, 10, 10 };
        testhost.play("toggle Canvas/UI_MAINMENU/sub0/toggle_progressive on");
        testhost.play("enter level1/trampolineback/spring0", "wait 2", "enter level1/trampolineback/spring1", "wait 2", "enter level1/trampolineback/spring2", "wait 2");
        near(player, at("hall/landing1") + Vector3.up);
        Assert.Same(testhost.main.trampolines[1], testhost.pc.navigatoraim);
        Assert.Equal("go to next level", message);
        Assert.DoesNotContain("Exception", testhost.logged);
    }

    [Fact]
    public void settings_change_the_flags_and_the_music_and_are_saved()
    {
        testhost.fresh();
        testhost.play(intro);
        testhost.play("wait 2.5", "click Canvas/ui_pill/menu", "click Canvas/UI_MAINMENU/page0",
            "toggle Canvas/UI_MAINMENU/sub0/toggle_contract on", "click Canvas/ui_pill/audio/audio",
            "click Canvas/settings/voicetypes/female", "toggle Canvas/settings/effectstoggle off", "toggle Canvas/settings/silenttoggle on", "toggle Canvas/settings/voicetoggle off",
            "click Canvas/settings/up", "click Canvas/settings/up", "click Canvas/settings/down", "wait 0.5");
        var bg = testhost.main.Audio.bgmusic;
        Assert.Equal(0.6f, bg.volume, 3);
        testhost.play("slide Canvas/settings/volumeSlider 0.3", "wait 0.5");
        Assert.Equal(0.3f, bg.volume, 3);
        Assert.False(testhost.find("Canvas/settings/voicetypes").activeSelf);
        testhost.main.Audio.Voices.init_voice_sequence(1);
        Assert.Equal(1, testhost.main.Audio.Voices.choice);

        var saved = SaveSystem.LoadPlayer();
        Assert.True(saved.CONTRACT);
        Assert.True(testhost.main.CONTRACT_dynamic);
        Assert.Equal((false, true, false), (saved.do_effects, saved.do_silent, saved.do_voice));
        Assert.Equal(0.3f, saved.musicvolume, 3);
        Assert.Equal(new[] { false, true }, saved.voices.Take(2));
        testhost.restart();
        testhost.play("wait 2.5");
        Assert.Equal(0.3f, testhost.main.Audio.bgmusic.volume, 3);
        Assert.False(testhost.main.Audio.effectstoggle.isOn);
        Assert.False(testhost.find("Audio/Voices").GetComponent<Voices>().radiobutton_female.activeSelf);
    }

    [Fact]
    public void menu_pages_quit_reset_startpoint_and_explanations()
    {
        testhost.fresh();
        testhost.play(intro);
        var menu = testhost.find("Canvas/UI_MAINMENU");
        testhost.play("click Canvas/ui_pill/menu", "click Canvas/UI_MAINMENU/page2");
        Assert.True(menu.activeSelf && testhost.main.BLOCKER.activeSelf && testhost.find("Canvas/UI_MAINMENU/sub2").activeSelf);
        testhost.play("click Canvas/UI_MAINMENU/sub2/back");
        Assert.False(testhost.find("Canvas/UI_MAINMENU/sub2").activeSelf);
        testhost.play("click Canvas/UI_MAINMENU/close");
        Assert.False(menu.activeSelf || testhost.main.BLOCKER.activeSelf);

        testhost.play("click Canvas/ui_pill/ui_quit");
        Assert.Contains("Exit game?", host.show(testhost.find("Canvas/confirmation")));
        Assert.Contains("quit", testhost.play("click Canvas/confirmation/yes"));

        testhost.play("call PROCESSOR main.open_ui_explanation", "click Canvas/ui_explain0/A/ok");
        Assert.True(testhost.find("Canvas/ui_explain0/B").activeSelf);
        testhost.play("click Canvas/ui_explain0/B/ok");
        Assert.False(testhost.find("Canvas/ui_explain0/B").activeSelf || testhost.main.BLOCKER.activeSelf);
        testhost.main.dock = 1;                                // each level's stage has its own panel
        testhost.play("call PROCESSOR main.close_ui_stage 1", "call PROCESSOR main.open_ui_explanation");
        Assert.True(testhost.find("Canvas/ui_explain5/A").activeInHierarchy);

        testhost.play("call PROCESSOR quickjump.jump 3", "click Canvas/ui_pill/menu", "click Canvas/UI_MAINMENU/page0", "click Canvas/UI_MAINMENU/sub0/startpoint");
        near(player, at("tp0"));
        testhost.play("click Canvas/UI_MAINMENU/sub0/reset");
        Assert.Contains("Reset game?", host.show(testhost.find("Canvas/confirmation")));
        Assert.Contains("quit", testhost.play("click Canvas/confirmation/yes"));
        Assert.False(File.Exists(Path.Combine(testhost.folder, "conf.emo")));
        testhost.restart();
        Assert.Contains("MEM_INIT1", testhost.logged);
    }

    [Fact]
    public void progressive_catches_up_to_the_first_unfinished_stage_the_exam_included()
    {
        testhost.fresh();
        testhost.play(intro);
        var m = testhost.main;
        m.completed[0] = new[] { 10, 10, 3, 0, 0 };
        testhost.play("toggle Canvas/UI_MAINMENU/sub0/toggle_progressive on");
        Assert.Equal(new[] { 0, 2, 3 }, m.progress);
        Assert.Equal(new[] { false, false, true }, m.MEM_Q.Take(3));
        Assert.True(SaveSystem.LoadPlayer().doprogressive);

        m.completed[0] = new[] { 10, 10, 10, 10, 7 };
        Assert.DoesNotContain("Exception", testhost.play("toggle Canvas/UI_MAINMENU/sub0/toggle_progressive off", "toggle Canvas/UI_MAINMENU/sub0/toggle_progressive on"));
        Assert.Equal(new[] { 0, 4, 7 }, m.progress);
        Assert.Equal(new[] { true, true, true, true }, m.MEM_Q);
    }

    [Fact]
    public void back_in_the_hall_progress_and_savepoint_fall_back_to_the_first_unfinished_level()
    {
        testhost.fresh();
        testhost.play(intro);
        var m = testhost.main;
        testhost.play("toggle Canvas/UI_MAINMENU/sub0/toggle_progressive on");
        m.completed[0] = new[] { 10, 5, 10, 0, 10 };
        m.progress = new[] { 2, 1, 0 };
        m.savepoint = 3;
        testhost.play("enter gamestartpoint");
        Assert.Equal(new[] { 0, 3, 0 }, m.progress);
        Assert.Equal(1, SaveSystem.LoadPlayer().savepoint);
        near(player, at("tp1"));
        Assert.True(pad(0).activated);
        Assert.False(pad(1).activated);
    }

    [Fact]
    public void silent_toggle_fades_the_music_out_and_back_only_while_docked()
    {
        testhost.fresh();
        testhost.play(intro);
        testhost.play("wait 2", "click Canvas/ui_pill/audio/audio", "toggle Canvas/settings/silenttoggle on", "wait 1.5");
        var bg = testhost.main.Audio.bgmusic;
        Assert.Equal(0.5f, bg.volume, 3);
        testhost.play("toggle Canvas/settings/silenttoggle off");
        testhost.pc.docked_to_test = true;
        testhost.play("toggle Canvas/settings/silenttoggle on", "wait 1.5");
        Assert.Equal(0f, bg.volume, 3);
        testhost.play("toggle Canvas/settings/silenttoggle off", "wait 1.5");
        Assert.Equal(0.5f, bg.volume, 3);
        Assert.False(SaveSystem.LoadPlayer().do_silent);
    }
}
