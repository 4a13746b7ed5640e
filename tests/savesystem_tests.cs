using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class savesystem_tests
{
    // A main that is not yet awake, as Unity has it while a scene loads.
    static main sleepingmain()
    {
        Engine.reset();
        var dir = Path.Combine(Path.GetTempPath(), "sentencegame-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dir);
        var go = new GameObject("PROCESSOR");
        go.SetActive(false);
        return go.AddComponent<main>();
    }

    [Fact]
    public void saved_state_comes_back_and_delete_removes_it()
    {
        var m = sleepingmain();
        Assert.False(SaveSystem.checkifsaved());
        m.MEM_INIT1();
        m.MEM_INIT2();
        m.version = 104;
        m.introcompleted = true;
        m.completed[2][3] = 7;
        m.lastposition = new Vector3(1, 2, 3);
        m.OPEN = new List<List<bool>> { new List<bool> { true, false } };
        m.IRRcompleted = new List<int> { 1, 2, 3, 4, 5 };
        SaveSystem.SavePlayer(m);
        Assert.True(SaveSystem.checkifsaved());

        var data = SaveSystem.LoadPlayer();
        Assert.Equal(104, data.version);
        Assert.True(data.introcompleted);
        Assert.Equal(7, data.completed[2][3]);
        Assert.Equal(new[] { 1f, 2f, 3f }, data.LastPosition);
        Assert.False(data.OPEN[0][1]);
        Assert.Equal(5, data.IRRcompleted[4]);

        SaveSystem.delete();
        Assert.False(SaveSystem.checkifsaved());
    }

    [Serializable]
    class notsaved
    {
        public static bool built;
        [OnDeserialized] void done(StreamingContext c) => built = true;
    }

    [Fact]
    public void a_save_file_naming_another_type_is_refused_before_it_is_built()
    {
        sleepingmain();
        using (var f = File.Create(Application.persistentDataPath + "/conf.emo"))
            new BinaryFormatter().Serialize(f, new notsaved());
        Assert.Throws<SerializationException>(() => SaveSystem.LoadPlayer());
        Assert.False(notsaved.built);
    }
}
