/*
 * Drives the irregular-verb memory game and the six courses through testhost scripts and checks
 * the game state they leave. The scripts enter and leave trigger areas, click tiles, land on
 * objects, call methods by name and let time pass. A stage of the verb game deals trios of tiles,
 * one trio per verb. Matching a whole trio scores it, a wrong trio turns back, and finishing a
 * stage raises its IRRcompleted entry to 10 and opens the next position. Each test starts from
 * testhost.fresh. The private verbs list is read by reflection, so tile texts can be compared with
 * the verbs picked.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// Jobs 10 and 11: the irregular-verb game and the courses PLAY1..PLAY6, and the rules they rest on.
public class courses_tests
{
    /// <summary>
    /// The path of the object that holds a dealt stage's tiles; it is emptied when a stage ends or
    /// the area is left.
    /// </summary>
    const string C = "irregular/content/container";
    static EX_irregular ex => testhost.find("irregular").GetComponent<EX_irregular>();
    /// <summary>
    /// Each entry holds a verb's three forms, the same texts its trio's tiles show in form order.
    /// </summary>
    static List<List<string>> verbs => (List<List<string>>)typeof(EX_irregular).GetField("verbs", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(ex);
    /// <summary>
    /// Tiles are named item-trio-form, so tile(1, 2) is form 2 of trio 1.
    /// </summary>
    static irregular tile(int trio, int form) => testhost.find($"{C}/item-{trio}-{form}").GetComponent<irregular>();
    /// <summary>
    /// clicks("0-0") gives "click irregular/content/container/item-0-0".
    /// </summary>
    static string[] clicks(params string[] tiles) => tiles.Select(t => $"click {C}/item-{t}").ToArray();

    [Fact]
    public void irregular_stage_is_dealt_matched_and_finished()
    {
        testhost.fresh();
        // One short of finished, so completing stage 0 here must bring it to exactly 10.
        testhost.main.IRRcompleted[0] = 9;
        testhost.play("enter irregular/area", "wait 1.5");
        Assert.True(testhost.find("irregular/content/position4").activeInHierarchy);
        testhost.play("click irregular/content/position0", "wait 0.5");
        // Stage 0 deals 3 trios of 3 forms, so 9 tiles.
        Assert.Equal(9, testhost.find(C).transform.childCount);
        Assert.Equal(verbs[ex.picks[1]], Enumerable.Range(0, 3).Select(j => tile(1, j)._tekst.text));

        // One tile from each of three trios is not a match. The score stays 0 and the tiles stay
        // shown at 1.5 s.
        testhost.play(clicks("0-0", "1-1", "2-2"));
        testhost.play("wait 1.5");
        Assert.Equal(0, ex.score);
        Assert.True(tile(0, 0).revealed);
        testhost.play("wait 2");
        Assert.False(tile(0, 0).revealed);
        // By 3.5 s the tile is face down again, turned 180° about y, checked to one decimal.
        Assert.Equal(0f, tile(0, 0).transform.localEulerAngles.y - 180, 1);

        var log = testhost.play(clicks("0-0", "0-1", "0-2", "1-0", "1-1", "1-2"));
        Assert.Equal(3, ex.flipped);                       // the fourth waits while three are turning
        Assert.False(tile(1, 0).revealed);
        testhost.play("wait 2.5");
        // The first trio matched: score 1, its tiles hidden, the chime playing, and its verb
        // marked in done by its index in picks.
        Assert.Equal(1, ex.score);
        Assert.False(tile(0, 0).gameObject.activeSelf);
        Assert.True(testhost.main.Audio.chimes.isPlaying);
        Assert.True(ex.done[ex.picks[0]]);
        testhost.play(clicks("1-0", "1-1", "1-2"));
        testhost.play("wait 2.5");
        testhost.play(clicks("2-0", "2-1", "2-2"));
        // After the last trio the stage count goes from 9 to 10, is saved, removes fence0 and
        // shows position1.
        testhost.play("wait 4");
        Assert.Equal(10, testhost.main.IRRcompleted[0]);
        Assert.Equal(10, SaveSystem.LoadPlayer().IRRcompleted[0]);
        Assert.False(testhost.find("irregular/fence0").activeSelf);
        Assert.Equal(0, testhost.find(C).transform.childCount);
        Assert.True(testhost.find("irregular/content/position1").activeSelf);

        testhost.play("click irregular/content/position1", "wait 0.5");
        // Stage 1 deals 4 trios, so 12 tiles.
        Assert.Equal(12, testhost.find(C).transform.childCount);
        // Leaving the area hides the game and clears any dealt tiles.
        testhost.play("exit irregular/area", "wait 0.5");
        Assert.False(testhost.find("irregular/content").activeSelf);
        Assert.Equal(0, testhost.find(C).transform.childCount);
        Assert.DoesNotContain("Exception", testhost.logged);

        testhost.restart();                                // a finished stage keeps its fence and entry away
        Assert.False(testhost.find("irregular/fence0").activeSelf);
        Assert.False(testhost.find("irregular/entry0").activeSelf);
    }

    [Fact]
    public void each_grid_deals_its_trios_of_one_verb_each()
    {
        testhost.fresh();
        // Trios per stage, so tile counts of 9, 12, 15, 18 and 24.
        var trios = new[] { 3, 4, 5, 6, 8 };
        for (int stage = 0; stage < 5; stage++)
        {
            testhost.play("enter irregular/area", $"enter irregular/entry{stage}", "wait 0.5");
            var items = testhost.find(C).GetComponentsInChildren<irregular>();
            Assert.Equal(trios[stage] * 3, items.Length);
            // Every tile has its own nr, v gives its trio and vv its form from 0 to 2.
            Assert.Equal(trios[stage] * 3, items.Select(i => i.nr).Distinct().Count());
            for (int t = 0; t < trios[stage]; t++)
            {
                // A trio's three tiles are the forms of picks[t], in order, and share the colour
                // col[t].
                var trio = items.Where(i => i.v == t).OrderBy(i => i.vv).ToArray();
                Assert.Equal(new[] { 0, 1, 2 }, trio.Select(i => i.vv));
                Assert.Equal(verbs[ex.picks[t]], trio.Select(i => i.txt));
                Assert.Equal((Color)ex.col[t], trio[0].canvas.GetComponent<Renderer>().material.GetColor("_Color"));
            }
            // A stage's position marker is hidden while its grid is out.
            Assert.False(ex.positions[stage].activeSelf);
        }
        Assert.DoesNotContain("Exception", testhost.logged);
    }

    [Fact]
    public void choseverbs_skips_matched_verbs_and_clears_them_when_too_few_are_left()
    {
        testhost.fresh();
        var e = ex;
        // The last 45 verbs are done, so picking 8 takes them only from indexes 0 to 44.
        e.done = Enumerable.Range(0, 90).Select(i => i >= 45).ToArray();
        e.choseverbs(8);
        Assert.All(e.picks, p => Assert.True(p < 45));
        // Only two verbs are left for three picks, so done is cleared and the picks may come from
        // all 90.
        e.done = Enumerable.Range(0, 90).Select(i => i >= 2).ToArray();
        e.choseverbs(3);
        Assert.All(e.done, Assert.False);
        Assert.All(e.picks, p => Assert.InRange(p, 0, 89));
    }

    [Fact]
    public void a_finished_stage_replayed_is_not_raised()
    {
        testhost.fresh();
        // The stage is already at 10, so replaying it must neither raise the count nor show the
        // exam.
        testhost.main.IRRcompleted[0] = 10;
        testhost.play("enter irregular/area", "enter irregular/entry0", "wait 0.5");
        // Each trio's third tile is followed by a 2.5 s wait and the others by none; "0-2" adds
        // "wait 2.5".
        foreach (var t in new[] { "0-0", "0-1", "0-2", "1-0", "1-1", "1-2", "2-0", "2-1", "2-2" })
            testhost.play(clicks(t).Append("wait " + (t.EndsWith("2") ? "2.5" : "0")).ToArray());
        testhost.play("wait 3");
        Assert.Equal(10, testhost.main.IRRcompleted[0]);
        Assert.False(ex.inprogress);
        Assert.False(testhost.main.ui_exam.activeSelf);
    }

    [Fact]
    public void gethighest_counts_finished_stages_and_limitpositions_opens_the_next()
    {
        testhost.fresh();
        var e = ex;
        void set(params int[] c) => testhost.main.IRRcompleted = c.ToList();
        set(10, 0, 10, 0, 0);
        // 10,0,10,0,0 gives 2, and all five at 10 give 4, the last index, not a count of 5.
        Assert.Equal(2, e.gethighest());
        set(10, 10, 10, 10, 10);
        Assert.Equal(4, e.gethighest());
        // All closed and limitpositions run by name: no stage finished opens 2, stage 1 finished
        // opens 3, stages 0 to 2 open 4, and all finished open all 5.
        foreach (var (done, open) in new[] { (new[] { 0, 0, 0, 0, 0 }, 2), (new[] { 0, 10, 0, 0, 0 }, 3), (new[] { 10, 10, 10, 10, 10 }, 5), (new[] { 10, 10, 10, 0, 0 }, 4) })
        {
            set(done);
            e.setallpositions(false);
            Engine.send(e, "limitpositions");
            Assert.Equal(open, e.positions.Count(p => p.activeSelf));
            Assert.True(e.positions[open - 1].activeSelf);
        }
    }

    [Fact]
    public void a_finished_level_loads_its_course_which_plays_to_the_finish()
    {
        testhost.fresh();
        // The intro is saved as done, so after the restart the loaded course is not held back by
        // it.
        testhost.main.introcompleted = true;
        testhost.main.SavePlayer();
        testhost.restart();
        var pc = testhost.pc;
        // loadgame's argument picks the course: 0 loads PLAY1, 1 PLAY2, 2 PLAY3, 4 PLAY5 and 5
        // PLAY6.
        testhost.play("enter gamestartpoint", "call PROCESSOR main.loadgame 0", "wait 0.5", "enter PLAY1/holder/ingame", "wait 1.5");
        Assert.True(pc.ingame);
        Assert.Equal(new Vector3(0, 4, -8), Camera.main.transform.localPosition);
        Assert.Equal(30, pc.COFAngleY, 3);
        Assert.Equal(20, pc.JUMPSPEED_ingame);

        testhost.play("enter PLAY1/holder/accelerate", "wait 0.1");
        // Pressing one unit above the joystick's centre gives a full stick straight ahead.
        pc.LeftJoystick.OnPointerDown(new UnityEngine.EventSystems.PointerEventData { position = (Vector2)pc.GOjs.transform.position + new Vector2(0, 1) });
        testhost.play("wait 0.1");
        Assert.Equal(new Vector3(0, 0, 0.75f), pc.VEL_CONSTANT);   // pointer (0,0,1) * 0.5 * 1.5 at full stick
        Assert.Equal("ski", pc.ingame_walk);
        pc.LeftJoystick.forcemouseup();
        testhost.play("exit PLAY1/holder/ingame", "wait 0.1", "enter PLAY1/holder/ingame"); // the game stops mid-ride
        Assert.Equal("walk", pc.ingame_walk);

        // Landing on a rock freezes the joystick and frees the body. 3.5 s later the player is
        // back at the start, with every tree upright within 0.1°.
        testhost.play("land PLAY1/holder/obstacles/rock1");
        Assert.True(pc.freezejoystick);
        Assert.Equal(RigidbodyConstraints.None, pc.RBplayer.constraints);
        testhost.play("wait 3.5");
        Assert.False(pc.freezejoystick);
        Assert.Equal(testhost.find("PLAY1/holder/startpoint").transform.position, pc.player.transform.position);
        Assert.All(testhost.find("PLAY1/holder/trees").GetComponent<treegen>().tree, t => Assert.True(Vector3.Angle(t.transform.up, Vector3.up) < 0.1f));

        // The finish hides the controls, plays the first effect and stops the player. 7 s later
        // the player is at teleport 0 with the controls back.
        testhost.play("enter PLAY1/holder/finish", "wait 1.5");
        Assert.False(testhost.main.ui_controls.activeSelf);
        Assert.True(testhost.main.effects[0].GetComponent<effectobjects>().obj[0].GetComponent<ParticleSystem>().isPlaying);
        Assert.Equal(Vector3.zero, pc.VEL_CONSTANT);
        testhost.play("wait 7");
        Assert.Equal(testhost.main.teleports[0].transform.position, pc.player.transform.position);
        Assert.True(testhost.main.ui_controls.activeSelf);
        Assert.True(pc.circlecam);
        Assert.False(pc.busy);

        // Loading course 1 removes PLAY1, so only one course is loaded at a time.
        testhost.play("call PROCESSOR main.loadgame 1", "wait 0.5");
        Assert.Null(testhost.find("PLAY1"));
        Assert.NotNull(testhost.find("PLAY2"));
        Assert.DoesNotContain("Exception", testhost.logged);
    }

    [Fact]
    public void pushers_obstacles_and_the_racing_track_follow_their_scripts()
    {
        testhost.fresh();
        var pc = testhost.pc;
        testhost.play("call PROCESSOR main.loadgame 2", "wait 0.5");
        // The belt moves the player only once the course has been entered.
        testhost.play("land PLAY3/holder/conveyor");
        Assert.Equal(Vector3.zero, pc.VEL_CONSTANT);               // off course: no belt
        testhost.play("enter PLAY3/holder/ingame", "land PLAY3/holder/conveyor", "wait 0.2");
        // On the belt the constant velocity is 3 along z, and it drops to zero once the player
        // leaves it.
        Assert.Equal(new Vector3(0, 0, 3), pc.VEL_CONSTANT);
        testhost.play("leave PLAY3/holder/conveyor", "wait 0.1");
        Assert.Equal(Vector3.zero, pc.VEL_CONSTANT);
        testhost.play("enter PLAY3/holder/pads/pad1");
        // The pad's push (0, 8, 4) is scaled by 1 − 2/30, about (0, 7.47, 3.73). It is gone after
        // 1.1 s.
        Assert.Equal(new Vector3(0, 8, 4) * (1 - 2 / 30f), pc.VEL_PUSH);
        testhost.play("wait 1.1");
        Assert.Equal(Vector3.zero, pc.VEL_PUSH);

        testhost.play("call PROCESSOR main.loadgame 1", "wait 0.5", "enter PLAY2/holder/ingame", "wait 0.1");
        // The track's borders hold 10 mushrooms, made as clones.
        Assert.Equal(10, testhost.find("PLAY2/holder/borders").GetComponentsInChildren<trackshroom>().Length);
        Assert.True(testhost.find("PLAY2/holder/accelerate").activeSelf);
        testhost.play("land PLAY2/holder/borders/shroom(Clone)", "wait 0.1");
        Assert.NotEqual(Vector3.zero, pc.VEL_PUSH);
        Assert.False(testhost.find("PLAY2/holder/finish").activeSelf);
        // Hitting a mushroom hides the finish; 3.5 s later the finish is back and the player is at
        // the start.
        testhost.play("wait 3.5");
        Assert.True(testhost.find("PLAY2/holder/finish").activeSelf);
        Assert.Equal(testhost.find("PLAY2/holder/startpoint").transform.position, pc.player.transform.position);

        testhost.play("call PROCESSOR main.loadgame 5", "wait 0.5", "enter PLAY6/holder/ingame", "enter PLAY6/holder/wind1");
        // Wind pushes (0, 12, 4) by the same factor, about (0, 11.2, 3.73), and plays the flying
        // sound.
        Assert.Equal(new Vector3(0, 12, 4) * (1 - 2 / 30f), pc.VEL_PUSH);
        Assert.True(testhost.main.Audio.fly.isPlaying);
        Assert.DoesNotContain("Exception", testhost.logged);
    }

    [Fact]
    public void the_river_makes_the_player_weightless_until_it_ends_and_the_gondola_shuttles()
    {
        testhost.fresh();
        var pc = testhost.pc;
        // Jumping into the river hides the controls.
        testhost.play("call PROCESSOR main.loadgame 4", "wait 0.5", "enter PLAY5/holder/ingame", "enter PLAY5/holder/jumpin");
        Assert.False(testhost.main.ui_controls.activeSelf);
        testhost.play("wait 2.5");
        // After 2.5 s a force of 11 up makes the player weightless, drifting at 2 along z from
        // riverstart.
        Assert.Equal(new Vector3(0, 11, 0), pc.player.GetComponent<ConstantForce>().force);
        Assert.True(pc.weightless);
        Assert.Equal(new Vector3(0, 0, 2), pc.VEL_CONSTANT);
        Assert.Equal(testhost.find("PLAY5/holder/riverstart").transform.position, pc.player.transform.position);
        // The finish removes the force and ends the weightless drift.
        testhost.play("enter PLAY5/holder/finish", "wait 0.1");
        Assert.Null(pc.player.GetComponent<ConstantForce>());
        Assert.False(pc.weightless);
        Assert.False(testhost.find("PLAY5/holder/accelerate").activeSelf);

        testhost.play("call PROCESSOR main.loadgame 0", "wait 0.5");
        var carrier = testhost.find("PLAY1/holder/gondolalift/carrier").transform;
        var from = testhost.find("PLAY1/holder/gondolalift/from").transform.position;
        var to = testhost.find("PLAY1/holder/gondolalift/to").transform.position;
        Assert.Equal(carrier.position, testhost.find("PLAY1/holder/gondolalift/carrier/gondola").transform.position);
        var z = carrier.position.z;                        // yoyo: out in 10 s, back in 10 s
        Assert.True(z > from.z && z < to.z);
        testhost.play("wait 10");
        // After 10 s the carrier mirrors its start about the midpoint. With from 0, to 10 and z 3
        // it is at 7, and it is back at 3 after 20 s.
        Assert.Equal(from.z + to.z - z, carrier.position.z, 1);
        testhost.play("wait 10");
        Assert.Equal(z, carrier.position.z, 1);
    }
}
