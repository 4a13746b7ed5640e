using System.IO;
using Xunit;

public class start_tests
{
    [Fact]
    public void first_start_saves_defaults_and_the_next_start_loads_them()
    {
        testhost.fresh();
        Assert.Contains("MEM_INIT1", testhost.logged);
        Assert.DoesNotContain("Exception", testhost.logged);
        Assert.True(File.Exists(Path.Combine(testhost.folder, "conf.emo")));
        var saved = SaveSystem.LoadPlayer();
        Assert.Equal(104, saved.version);
        Assert.False(saved.introcompleted);
        Assert.Equal(new[] { true, true, false, false, false }, saved.voices);
        Assert.Equal(0, saved.completed[5][4]);

        testhost.main.completed[1][2] = 4;
        testhost.main.SavePlayer();
        testhost.restart();
        Assert.Contains("LoadPlayer_normal", testhost.logged);
        Assert.DoesNotContain("MEM_INIT1", testhost.logged);
        Assert.Equal(4, testhost.main.completed[1][2]);
        Assert.Equal("1.0.4.b", testhost.main.versiontxt);
    }
}
