using System;
using System.Linq;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using Xunit;

// Jobs 5 and 6 through the example's scene, then the rules they rest on: the sentence's words
// (genresult), the stage scores (up, down, the second chance) and the progress (checknext).
public class exercise_tests
{
    // A game past the intro and the tutorial, saved with the given change and started again.
    static main saved(Action<main> change = null)
    {
        testhost.fresh();
        var m = testhost.main;
        m.introcompleted = true;
        m.tutorial = false;
        change?.Invoke(m);
        m.SavePlayer();
        testhost.restart();
        return testhost.main;
    }

    static string text(string path) => host.find(path).GetComponent<TMP_Text>().text;
    static luchtbed_script[] pads => testhost.main.bed.Select(b => b.GetComponent<luchtbed_script>()).ToArray();
    static string[] words => pads.Where(p => p.correctpick).Select(p => p.txt.TrimEnd('?')).ToArray();

    // Clicks the right pad of each row, or stops at a wrong one in row `wrong`.
    static void jump(int level, int wrong = -1)
    {
        for (int r = 0; r * 3 < pads.Length; r++)
        {
            int n = Enumerable.Range(r * 3, 3).First(i => pads[i].correctpick == (r != wrong));
            testhost.play($"click level{level}/content/spawner/luchtbed(Clone)#{n + 1}", "wait 2");
            if (r == wrong) return;
        }
    }

    [Fact]
    public void job5_the_spun_sentence_is_jumped_word_by_word_up_to_the_completed_stage()
    {
        var m = saved(s => s.completed[0][0] = 9);
        testhost.play("enter gamestartpoint", "enter level1", "click level1/content/spot", "wait 3", "click level1/content/info",
            "click Canvas/ui_stage/but0", "click level1/content/spot", "wait 5");
        Assert.Equal(m.AR_verb[m.ran_verb], text("Canvas/ui_spin/SPIN 1/circ/final/txt"));
        Assert.Equal(m.AR_time[m.ran_time_A][m.ran_time_B], text("Canvas/ui_spin/SPIN 2/circ/final/txt"));
        Assert.Equal(m.AR_subject[m.ran_subject], text("Canvas/ui_spin/SPIN 3/circ/final/txt"));
        Assert.True(host.find("Canvas/ui_spin/SPIN 4/circ/final/emo0").activeSelf);
        testhost.play("call PROCESSOR main.ui_spin_clicked", "wait 3");
        var sentence = testhost.play("call PROCESSOR main.GET_PHRASESTRIPPED").Trim();
        Assert.Equal("str_PHRASESTRIPPED = " + string.Join(" ", words), sentence);
        Assert.All(pads.Chunk(3), row => Assert.Single(row, p => p.correctpick));
        Assert.Equal(words.Length, m.Audio.Voices.V.Count(v => v != null));

        jump(1, 1);
        Assert.Equal(1, m.mistakes);
        Assert.Contains("<color=#FF0000><s>", m._tekst_UI.text);
        Assert.True(m.effects[2].GetComponent<effectobjects>().obj[0].GetComponent<ParticleSystem>().isPlaying);
        testhost.play("wait 10");
        Assert.True(m.ui_secondchance.activeSelf);
        Assert.Equal(m.playercontroller.player.transform.position, m.testarea[0].GetComponent<level>().spot_handler.prep.transform.position);
        var before = words;
        testhost.play("call PROCESSOR main.chose_tryagain", "wait 3");
        Assert.Equal(before, words);

        jump(1);
        Assert.EndsWith(string.Join(" ", words.Skip(1)) + "</color>", m._tekst_UI.text);
        Assert.Equal(10, m.completed[0][0]);
        testhost.play("wait 6");
        Assert.Equal("stage completed", text("Canvas/ui_message/bar/rec/txt"));
        Assert.True(m.effects[0].GetComponent<effectobjects>().obj[0].GetComponent<ParticleSystem>().isPlaying);
        Assert.Equal(20, m.effects[1].transform.childCount);
        testhost.play("wait 10");
        Assert.True(m.ui_overview.activeSelf);
        testhost.restart();
        Assert.Equal(10, testhost.main.completed[0][0]);
    }

    [Fact]
    public void job6_the_overview_shows_a_levels_scores_switches_level_and_deletes_one()
    {
        var m = saved(s => { s.completed[0] = new[] { 3, 10, 0, 0, 7 }; s.completed[1] = new[] { 5, 0, 2, 0, 0 }; });
        testhost.play("call PROCESSOR main.show_ui_overview true");
        var ov = m.ui_overview.GetComponent<ui_overview>();
        int[] bars() => ov.scorebar.Select(b => b.GetComponent<scorebar>().currentscore + 1).ToArray();
        Assert.True(m.ui_overview.activeSelf);
        Assert.Equal(new[] { 3, 10, 0, 0, 7 }, bars());
        Assert.Equal(new[] { false, true, false, false, false }, ov.completedelement.Select(c => c.activeSelf));
        Assert.Equal("Simple Present", ov.tense.text);
        testhost.play("click Canvas/ui_overview/ball1");
        Assert.Equal("Simple Past", ov.tense.text);
        Assert.Equal(new[] { 5, 0, 2, 0, 0 }, bars());
        testhost.play("click Canvas/ui_overview/deletebutton");
        Assert.Equal(new[] { true, false, true, false, false }, ov.box.Select(b => b.activeInHierarchy));
        testhost.play("click Canvas/ui_overview/deleteboxes/box2");
        Assert.Equal(new[] { 5, 0, 0, 0, 0 }, bars());
        testhost.restart();
        Assert.Equal(new[] { 5, 0, 0, 0, 0 }, testhost.main.completed[1]);
        Assert.Equal(3, testhost.main.completed[0][0]);
    }

    // The pads' words for the four types (statement, negative, question, negative question),
    // without and with contractions, for a tense, a time phrase and a subject.
    [Theory]
    [InlineData(0, 0, 2, "he works every day|he does not work every day|does he work every day|does he not work every day",
        "he works every day|he doesn't work every day|does he work every day|doesn't he work every day")]
    [InlineData(0, 2, 0, "I always work|I do not always work|do I always work|do I not always work",
        "I always work|I don't always work|do I always work|don't I always work")]
    [InlineData(1, 0, 4, "we worked yesterday|we did not work yesterday|did we work yesterday|did we not work yesterday",
        "we worked yesterday|we didn't work yesterday|did we work yesterday|didn't we work yesterday")]
    [InlineData(2, 2, 2, "he has already worked|he has not worked yet|has he already worked|has he not worked yet",
        "he 's already worked|he hasn't worked yet|has he already worked|hasn't he worked yet")]
    [InlineData(3, 0, 0, "I am working right now|I am not working right now|am I working right now|am I not working right now",
        "I 'm working right now|I 'm not working right now|am I working right now|am I not working right now")]
    [InlineData(4, 0, 2, "he will work tomorrow|he will not work tomorrow|will he work tomorrow|will he not work tomorrow",
        "he 'll work tomorrow|he won't work tomorrow|will he work tomorrow|won't he work tomorrow")]
    [InlineData(5, 2, 4, "we are going to work in the evening|we are not going to work in the evening|are we going to work in the evening|are we not going to work in the evening",
        "we 're going to work in the evening|we aren't going to work in the evening|are we going to work in the evening|aren't we going to work in the evening")]
    public void genresult_orders_and_forms_the_words_of_each_tense_and_type(int tense, int time, int subject, string plain, string contracted)
    {
        testhost.fresh();
        var m = testhost.main;
        m.updateMEM_T_to(tense);
        m.set_config();
        foreach (var (contract, expected) in new[] { (false, plain), (true, contracted) })
            for (int type = 0; type < 4; type++)
            {
                m.CONTRACT_dynamic = contract;
                m.choice_ANQ = type;
                m.ran_verb = 0; m.ran_subject = subject; m.ran_time_A = 0; m.ran_time_B = time;
                m.genresult();
                var pads = Regex.Split(testhost.play("call PROCESSOR main.print_PHRASESTRIPPED").Trim(), @"\(\d+\) ").Skip(1).ToArray();
                Assert.Equal(expected.Split('|')[type], string.Join(" ", pads));
                var voice = m.Audio.Voices.V;
                Assert.Equal(pads.Length, voice.Length);
                Assert.All(voice, Assert.NotNull);
                Assert.Equal(type >= 2, voice.Last().name.EndsWith("-"));
            }
    }

    [Fact]
    public void up_and_down_keep_the_score_between_0_and_10_and_a_third_mistake_costs_a_point()
    {
        var m = saved(s => s.completed[0] = new[] { 9, 0, 1, 0, 0 });
        m.dock = 0; m.pick = 0; m.choice_ANQ = 0;
        m.up();
        Assert.True(m.stagecompleted);
        m.stagecompleted = false;
        m.up();
        Assert.Equal(10, m.completed[0][0]);
        Assert.False(m.stagecompleted);
        m.pick = 5;
        m.up();
        Assert.Equal(new[] { 10, 0, 1, 0, 1 }, m.completed[0]);
        m.down(); m.down();
        Assert.Equal(0, m.completed[0][4]);
        m.tutorial = true;
        m.up();
        Assert.Equal(1, m.tut);
        Assert.Equal(0, m.completed[0][4]);

        // Progressive exam: the exam entry counts, whatever was picked, and is not capped.
        m.tutorial = false; m.doprogressive_dynamic = true; m.pick = 2; m.choice_ANQ = 2;
        m.progress = new[] { 0, 4, 9 }; m.completed[0][4] = 9;
        m.up();
        Assert.True(m.examcompleted);
        m.up();
        Assert.Equal(11, m.completed[0][4]);
        Assert.Equal(11, m.progress[2]);
        Assert.Equal(1, m.completed[0][2]);
        // Replaying a stage of an earlier level while the current one is at its exam.
        m.progress = new[] { 1, 4, 3 };
        m.up();
        m.up();
        m.down();
        Assert.Equal(new[] { 10, 0, 2, 0, 11 }, m.completed[0]);
        Assert.Equal(new[] { 1, 4, 3 }, m.progress);

        // mistakes_max mistakes take a point off the stage, also from no points at all.
        m.doprogressive_dynamic = false; m.pick = 2;
        foreach (var score in new[] { 1, 0 })
        {
            m.completed[0][2] = score;
            m.update_gamescore("test");
            m.mistakes = m.mistakes_max;
            m.givesecondchance();
            Assert.Equal(0, m.mistakes);
            testhost.play("wait 3");
            Assert.Equal(0, m.completed[0][2]);
        }
        Assert.DoesNotContain("Exception", testhost.logged);
        testhost.restart();
        Assert.Equal(new[] { 10, 0, 0, 0, 11 }, testhost.main.completed[0]);
    }

    [Fact]
    public void checknext_moves_progress_on_through_the_stages_to_the_exam_and_past_it()
    {
        var m = saved(s => { s.doprogressive = true; s.completed[0] = new[] { 10, 10, 10, 10, 3 }; });
        Assert.DoesNotContain("Exception", testhost.logged);
        Assert.Equal(new[] { 0, 4, 3 }, m.progress);
        Assert.Equal(new[] { true, true, true, true }, m.MEM_Q);
        foreach (var (from, to, open) in new[] { (0, 1, 1), (2, 3, 3), (3, 4, -1), (4, 5, -1) })
        {
            m.progress = new[] { 0, from, 10 };
            m.updateMEM_Q_toprogress();
            m.checknext();
            Assert.Equal(new[] { 0, to, 0 }, m.progress);
            if (to < 5) Assert.Equal(Enumerable.Range(0, 4).Select(i => open < 0 || i == open), m.MEM_Q);
        }
        m.progress = new[] { 1, 2, 9 };
        m.checknext();
        Assert.Equal(new[] { 1, 2, 9 }, m.progress);
    }

    [Fact]
    public void a_progressive_exam_finished_levels_up_and_the_last_level_ends_the_game()
    {
        var m = saved(s =>
        {
            s.doprogressive = true;
            for (int i = 0; i < 6; i++) s.completed[i] = new[] { 10, 10, 10, 10, i == 5 ? 9 : 10 };
        });
        Assert.Equal(new[] { 5, 4, 9 }, m.progress);
        testhost.play("enter gamestartpoint", "enter level6", "click level6/content/spot", "wait 3", "click level6/content/info", "click level6/content/spot", "wait 5",
            "call PROCESSOR main.ui_spin_clicked", "wait 3");
        jump(6);
        testhost.play("wait 6");
        Assert.Equal("exam completed", text("Canvas/ui_message/bar/rec/txt"));
        testhost.play("wait 10", "call PROCESSOR main.show_ui_overview false");
        Assert.Equal(new[] { 6, 0, 0 }, m.progress);
        Assert.True(m.gamecompleted);
        testhost.play("enter level6/trampolineback/spring0", "wait 5", "enter level6/trampolineback/spring1", "wait 5", "enter level6/trampolineback/spring2", "wait 5");
        Assert.Equal("GAME COMPLETED!", text("Canvas/ui_message/bar/rec/txt"));
        Assert.DoesNotContain("Exception", testhost.logged);
    }
}
