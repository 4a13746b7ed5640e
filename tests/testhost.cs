using System;
using System.IO;
using UnityEngine;

// Starts the example's scene in a new save folder and plays commands, keeping what is logged.
public static class testhost
{
    public static string folder;
    static StringWriter log;

    public static void fresh()
    {
        folder = Path.Combine(Path.GetTempPath(), "sentencegame-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", folder);
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:9/");
        Engine.onquit = () => Debug.Log("quit");
        restart();
    }

    // A new start of the game on the same save folder.
    public static void restart()
    {
        log = new StringWriter();
        Console.SetOut(log);
        host.start();
        Engine.onquit = () => Debug.Log("quit");
    }

    public static string play(params string[] commands)
    {
        var before = log.ToString().Length;
        foreach (var c in commands) host.command(c);
        return log.ToString().Substring(before);
    }

    public static string logged => log.ToString();
    public static main main => host.find("PROCESSOR").GetComponent<main>();
    public static playercontroller pc => host.find("PROCESSOR").GetComponent<playercontroller>();
    public static GameObject find(string path) => host.find(path);
}
