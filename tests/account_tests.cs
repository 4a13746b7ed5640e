/*
 * Runs the game against a separate game-server process and checks, through the login panel, what
 * reaches the server and what comes back from it. The gameserver fixture starts that process on a
 * free loopback port with its own temporary JSON file. The tests read that file back to see what
 * was stored, and rewrite it to change data behind the game's back. xUnit shares one fixture
 * across the three tests, so accounts registered in one test stay in the file for the others, and
 * the tests use different names. Each test calls start to point a reset game at the server, drives
 * the game with testhost.play scripts, and logs out in Dispose.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using System.Threading;
using UnityEngine.UI;
using Xunit;

// The game server stand-in (stubs/gameserver, built with the tests) on a free loopback port.
public sealed class gameserver : IDisposable
{
    /// <summary>
    /// The Guid makes the data file unique to this fixture, so runs side by side never share
    /// accounts; Dispose deletes it.
    /// </summary>
    public readonly string file = Path.Combine(Path.GetTempPath(), "gameserver-" + Guid.NewGuid().ToString("N") + ".json");
    public readonly string url;
    readonly Process process;

    public gameserver()
    {
        // Binding port 0 makes the OS pick a free port; the listener is stopped at once so the
        // server process can bind that port itself.
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        url = $"http://127.0.0.1:{port}/";
        var bin = new DirectoryInfo(Path.TrimEndingDirectorySeparator(AppContext.BaseDirectory)); // tests/bin/CONFIG/TFM
        // Four parents up from tests/bin/CONFIG/TFM is the folder that holds tests and stubs; the
        // server is taken from its build output for the same configuration and framework folder
        // names.
        var dll = Path.Combine(bin.Parent.Parent.Parent.Parent.FullName, "stubs/gameserver/bin", bin.Parent.Name, bin.Name, "gameserver.dll");
        // The server process gets the port and the data file path as its arguments.
        process = Process.Start(new ProcessStartInfo("dotnet") { ArgumentList = { dll, port.ToString(), file }, RedirectStandardOutput = true });
        // Output is redirected and read with an empty handler, so it is drained and dropped
        // instead of filling the pipe or the test log.
        process.OutputDataReceived += (s, e) => { };
        process.BeginOutputReadLine();
        using var client = new HttpClient();
        // Polls checkupdate.php every 100 ms until it answers with success. From the 151st try on,
        // or once the process has exited, the filter is false and the exception escapes, so a
        // server that is not up after about 15 s fails the fixture.
        for (int i = 0; ; i++)
        {
            try { client.PostAsync(url + "checkupdate.php", null).Result.EnsureSuccessStatusCode(); return; }
            catch when (i < 150 && !process.HasExited) { Thread.Sleep(100); }
        }
    }

    /// <summary>
    /// The whole file is parsed again on each use, so every read sees the server's latest write.
    /// </summary>
    JsonNode data => JsonNode.Parse(File.ReadAllText(file));
    /// <summary>
    /// First throws when no account has that name.
    /// </summary>
    public JsonNode account(string name) => data["accounts"].AsArray().First(a => (string)a["name"] == name);

    // What a teacher types into the file by hand.
    public void edit(Action<JsonNode> change, string name = null)
    {
        // With no name the change gets the whole document, as for "version"; with a name it gets
        // that account's node, which is part of d. Either way the whole tree is then written back.
        var d = data;
        change(name == null ? d : d["accounts"].AsArray().First(a => (string)a["name"] == name));
        File.WriteAllText(file, d.ToJsonString());
    }

    public void Dispose()
    {
        // Kill(true) ends the whole process tree. The wait comes before the delete so the file is
        // no longer held by the server.
        process.Kill(true);
        process.WaitForExit();
        File.Delete(file);
    }
}

public class account_tests : IClassFixture<gameserver>, IDisposable
{
    readonly gameserver server;
    public account_tests(gameserver server) { this.server = server; }
    /// <summary>
    /// xUnit makes a new instance for every test and disposes it afterwards, so no test leaves a
    /// player logged in.
    /// </summary>
    public void Dispose() => DBManager.LogOut();

    /// <summary>
    /// The game sets this label after each server answer, so it is how the tests read the outcome.
    /// </summary>
    static string message => testhost.find("Canvas/LOGIN/txt_message").GetComponent<Text>().text;
    /// <summary>
    /// A score table is one comma-separated string. An entry sits at row × 5 + column, so
    /// COMP()[0][1] is index 1 and (2, 1) is index 11.
    /// </summary>
    static string[] scores(JsonNode a, string table) => ((string)a[table]).Split(',');

    /// <summary>
    /// The address is set after fresh and before restart, so the game that restarts is pointed at
    /// this fixture's server.
    /// </summary>
    void start()
    {
        testhost.fresh();
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.url);
        testhost.restart();
    }

    // Back to the first page, the page chosen, the fields typed, the button clicked.
    static string enter(string button, string name, string password, string teacher = null) => testhost.play(new[] {
        "click Canvas/LOGIN/DO/back", "click Canvas/LOGIN/CHOSE/" + (button == "but_login" ? "choose_login" : "choose_register"),
        "type Canvas/LOGIN/DO/nameField " + name, "type Canvas/LOGIN/DO/passwordField " + password,
        teacher == null ? "" : "type Canvas/LOGIN/DO/teacherField " + teacher, "click Canvas/LOGIN/DO/" + button, "wait 0.1" });

    [Fact]
    public void an_account_registers_logs_in_and_keeps_its_scores_and_teacher_on_the_server()
    {
        start();
        // The test panel registers and logs in its test students before anyone logged in, then
        // saves both tables.
        testhost.play("click Canvas/___TTTEST_DB/up", "click Canvas/___TTTEST_DB/register");
        Assert.Equal("Great! Now log in", message);
        testhost.play("click Canvas/___TTTEST_DB/logoutlogin", "click Canvas/___TTTEST_DB/logoutlogin2");
        Assert.Equal("Test Student 02", DBManager.username);
        // completed_to_string(true) gives the contracted table, stored under completedC, and false
        // gives the plain one under completed.
        Assert.Equal(DBManager.completed_to_string(true), (string)server.account("Test Student 02")["completedC"]);
        Assert.Equal(DBManager.completed_to_string(false), (string)server.account("Test Student 02")["completed"]);
        testhost.play("click Canvas/LOGIN/INFO/logout");

        // The teacher ID typed when registering comes back as ID_teacher after the login.
        enter("but_register", "mia1", "pass1", "12");
        Assert.Equal("Great! Now log in", message);
        enter("but_login", "mia1", "pass1");
        Assert.Equal("You are logged in", message);
        Assert.True(DBManager.LoggedIn);
        Assert.Equal(12, testhost.main.ID_teacher);

        // Row 2, column 1, score 7 lands at index 11 of the plain table, since contractions are
        // off for this account.
        testhost.main.update_completed(2, 1, 7); // as the exercise does when a sentence is done
        // The wait gives the save request's answer time to arrive and set the message.
        testhost.play("wait 0.1");
        Assert.Equal("completed saved", message);
        Assert.Equal("7", scores(server.account("mia1"), "completed")[11]);

        testhost.play("type Canvas/LOGIN/INFO/teacherFieldupdate 9", "click Canvas/LOGIN/INFO/but_updateteacher");
        Assert.Equal("Teacher ID saved", message);
        Assert.Equal(9, (int)server.account("mia1")["teacherid"]);

        testhost.play("click Canvas/LOGIN/INFO/logout");
        Assert.False(DBManager.LoggedIn);
        // After logout COMP() gives the local table again, and the 7 was saved only to the server.
        Assert.Equal(0, testhost.main.COMP()[2][1]);

    }

    [Fact]
    public void the_panel_shows_each_answer_the_server_gives()
    {
        start();
        enter("but_register", "ben1", "pass1", "3");
        // The server finds BEN1 the same as ben1, so names are matched without case.
        enter("but_register", "BEN1", "pass2", "3");
        Assert.Equal("Username already exists", message);
        enter("but_register", " ben1", "pass2", "3");
        Assert.Equal("Invalid user name", message);
        // A three-letter name leaves both buttons disabled, so the scripted click does nothing.
        enter("but_register", "ben", "pass2", "3");
        Assert.False(testhost.main.LOGIN.but_register.interactable);
        Assert.False(testhost.main.LOGIN.but_login.interactable);
        enter("but_login", "ben1", "wrong");
        Assert.Equal("Incorrect password", message);
        enter("but_login", "nobody", "pass1");
        Assert.Equal("User not found", message);
        Assert.False(DBManager.LoggedIn);
        Assert.False(testhost.find("Canvas/ui_updatesavailable").activeSelf);

        // A newer version on the server: the update panel and its store link.
        server.edit(d => d["version"] = "1.0.5");
        testhost.restart();
        Assert.True(testhost.find("Canvas/ui_updatesavailable").activeSelf);
        // play returns the text logged while it ran; the update link logs an OpenURL line with the
        // store address.
        Assert.Contains("OpenURL: https://play.google.com/store/", testhost.play("click Canvas/ui_updatesavailable/gotoupdate"));
        // With this version the update panel stays hidden on later restarts in this fixture.
        server.edit(d => d["version"] = "1.0.4.b");

        // No server: the log says so and the game goes on, played locally.
        testhost.fresh();
        // After fresh alone, the game calls loopback port 9, where nothing answers; the extra
        // second lets the failed request end before the checks.
        var log = enter("but_login", "ben1", "pass1") + testhost.play("wait 1");
        Assert.Contains("UnityWebRequest http://127.0.0.1:9/login.php", log);
        Assert.False(DBManager.LoggedIn);
        Assert.Equal("Failed", message);
        enter("but_register", "ben2", "pass1", "3");
        Assert.Equal("Failed", message);
    }

    [Fact]
    public void the_teachers_settings_come_with_the_login_and_the_polling()
    {
        start();
        enter("but_register", "cleo1", "pass1", "4");
        server.edit(a =>
        {
            a["contract"] = 1; a["mistakes_max"] = 5; a["developer"] = true;
            // Six groups of "t,f,f,f,f" make index 10 true and index 11 false, which is row 2
            // columns 0 and 1 in OP().
            a["open"] = string.Join(",", Enumerable.Repeat("t,f,f,f,f", 6));
            // Thirty entries in all, with 3 at index 1, read back as COMP()[0][1].
            a["completedC"] = "10,3" + string.Concat(Enumerable.Repeat(",0", 28));
            a["teachermsg"] = "Read page 4"; a["teachercmd"] = "skiptutorial mute";
        }, "cleo1");
        enter("but_login", "cleo1", "pass1");
        var m = testhost.main;
        // contract set to 1 turns contractions on and locks the toggle, so the player cannot
        // switch tables.
        Assert.True(m.CONTRACT_dynamic);
        Assert.False(m.toggle_contract.interactable);
        Assert.Equal(3, m.COMP()[0][1]);
        Assert.False(m.OP()[2][1]);
        Assert.True(m.OP()[2][0]);
        Assert.Equal(5, m.mistakes_max);
        Assert.True(m.LOGIN.DEV_do_voice);
        Assert.True(m.teachermsg.gameObject.activeSelf);
        Assert.Equal("Read page 4", m.teachermsg.msg.text);
        // Both flags change after the login, in line with the skiptutorial and mute words in
        // teachercmd.
        Assert.True(m.introcompleted);
        Assert.False(m.do_effects);

        // With contractions on, column 2 of row 0 goes to completedC, which becomes 10,3,4, while
        // the plain table keeps 0 there.
        m.update_completed(0, 2, 4); // contractions on: the contracted table
        Assert.Equal("10,3,4", string.Join(",", scores(server.account("cleo1"), "completedC").Take(3)));
        Assert.Equal("0", scores(server.account("cleo1"), "completed")[2]);

        // OK clears the message on the server as well as hiding the panel, so a later poll does
        // not show it again.
        testhost.play("click Canvas/teachermsg/ok");
        Assert.Equal("", (string)server.account("cleo1")["teachermsg"]);
        Assert.False(m.teachermsg.gameObject.activeSelf);

        server.edit(a => { a["teachermsg"] = "Well done"; a["teachercmd"] = "restoreaudio"; }, "cleo1");
        // Nothing new shows by 59 s and it does by 61 s, so the next poll falls between the two.
        // The same poll brings restoreaudio, which turns effects back on, and the account id.
        testhost.play("wait 59");
        Assert.False(m.teachermsg.gameObject.activeSelf);
        testhost.play("wait 2");
        Assert.Equal("Well done", m.teachermsg.msg.text);
        Assert.True(m.do_effects);
        Assert.Equal(((int)server.account("cleo1")["id"]).ToString(), m.LOGIN.id.text);

        // Logout gives back the toggle and the local CONTRACT setting, and COMP() returns the
        // local completed list itself.
        testhost.play("click Canvas/LOGIN/INFO/logout");
        Assert.True(m.toggle_contract.interactable);
        Assert.Equal(m.CONTRACT, m.CONTRACT_dynamic);
        Assert.Same(m.completed, m.COMP());
    }
}
