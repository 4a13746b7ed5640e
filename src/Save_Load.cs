/*
 * Persists the game state in a single binary file, conf.emo, under Application.persistentDataPath.
 * PlayerData takes a snapshot of the fields it needs from a main instance; SaveSystem writes it
 * with BinaryFormatter, reads it back through PlayerDataBinder, and can test for or delete the
 * file.
 */
using System.Collections.Generic;
using UnityEngine;



using System.IO;



using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;



using UnityEngine.SceneManagement;







//Data to save



[System.Serializable]



public class PlayerData



{
    public int version;
    public int[]progress;
    public int[][]completed;
    public bool[]openlevels;
    public List<List<bool>>OPEN;

    public int ID_teacher;
    public int ID_class;
    public int ID_student;
    public string ID_password;
    public string ID_username;

    public bool[]MEM_S;
    public bool[]MEM_V;
    public bool[]MEM_T;
    public bool[]MEM_Q;
    public float[]LastPosition;
    public int savepoint;
    public bool tutorial;
    public bool doprogressive;
    public bool CONTRACT;
    public bool introcompleted;
    public float musicvolume;
    public bool do_effects;
    public bool do_silent;
    public bool do_voice;
    public bool[]voices;
    public string crasherror;
    public string completedrecoverystring;
    public List<int>IRRcompleted;

    /// <summary>
    /// Copies fields from main; the position vector is stored as a three-element float array [x, y,
    /// z].
    /// </summary>
    public PlayerData(main monster)
    {
        version=monster.version;
        tutorial=monster.tutorial;
        CONTRACT=monster.CONTRACT;
        introcompleted=monster.introcompleted;
        musicvolume=monster.musicvolume;
        do_effects=monster.do_effects;
        do_silent=monster.do_silent;
        do_voice=monster.do_voice;
        voices=monster.voices;
        doprogressive=monster.doprogressive;
        progress=monster.progress;
        completed=monster.completed;
        openlevels=monster.openlevels;
        OPEN=monster.OPEN;
        MEM_S=monster.MEM_S;
        MEM_V=monster.MEM_V;
        MEM_T=monster.MEM_T;
        MEM_Q=monster.MEM_Q;
        LastPosition=new float[3];
        savepoint=monster.savepoint;
        LastPosition[0] = monster.lastposition.x;
        LastPosition[1] = monster.lastposition.y;
        LastPosition[2] = monster.lastposition.z;
        crasherror=monster.crasherror;

        ID_teacher=monster.ID_teacher;
        ID_class=monster.ID_class;
        ID_student=monster.ID_student;
        ID_password=monster.ID_password;
        ID_username=monster.ID_username;
        IRRcompleted=monster.IRRcompleted;
    }
}



public static class SaveSystem



{



    //SAVE



    public static void SavePlayer(main emo)



{



        //put what you wish to save in Player Data object



        PlayerData data = new PlayerData(emo);
try
{
// A save is written only when completed holds entries: an empty array skips it, and a null one
// throws and is caught below, so nothing is written either way.
if(data.completed.Length!=0)
{
        data.completedrecoverystring=emo.completedrecoverystring_set();

        BinaryFormatter formatter = new BinaryFormatter();



        // Every save goes to the same path; FileMode.Create replaces any earlier file.
        string path = Application.persistentDataPath + "/conf.emo";



        using FileStream stream = new FileStream(path, FileMode.Create);



        formatter.Serialize(stream, data);



        stream.Close();
}
        }
        catch(System.Exception e){Debug.Log("CRITITAL !!! ---- SavePlayer() failed - no save() executed: " + e.Message);}
    }



/// <summary>
/// Returns null when no file exists. Exceptions from opening or deserializing, including a type the
/// binder refuses, reach the caller. A result whose completed array cannot be read is logged as
/// needing recovery but is still returned.
/// </summary>
public static PlayerData LoadPlayer()

    {



        string path = Application.persistentDataPath + "/conf.emo";



        if (File.Exists(path))



        {



            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Binder = new PlayerDataBinder();



            using FileStream stream = new FileStream(path, FileMode.Open);



            PlayerData data = formatter.Deserialize(stream) as PlayerData;
            try
            {
                // Reading Length throws when data or its completed array is null; the discard
                // exists only to trigger that check.
                _ = data.completed.Length;
            }
            catch{Debug.Log("CRITITAL !!! ---- LoadPlayer() data - no completed length detected");
            Debug.Log("RECOVERY FROM STRING NEEDED");}



            stream.Close();



            return data;



        }



        else



        {



            Debug.LogError("no saved file found");



            return null;



        }



    }



    /// <summary>
    /// Checks only that the file exists, not that it can be read.
    /// </summary>
    public static bool checkifsaved()
    {



        string path = Application.persistentDataPath + "/conf.emo";



        if (File.Exists(path))



        {



            return true;



        }



        else



        {



            return false;



        }



    }



    /// <summary>
    /// Does nothing when no file exists.
    /// </summary>
    public static void delete()



    {



        string path = Application.persistentDataPath + "/conf.emo";



        if (File.Exists(path))



        {



            File.Delete(path);



        }



    }

}

// The save file may name only the types a PlayerData is made of; any other type is refused
// before it is built.
class PlayerDataBinder : SerializationBinder
{
    /// <summary>
    /// Only these types may appear by name in the file.
    /// </summary>
    static readonly HashSet<System.Type> allowed = new HashSet<System.Type> { typeof(PlayerData), typeof(List<List<bool>>), typeof(List<bool>), typeof(List<int>) };

    public override System.Type BindToType(string assemblyName, string typeName)
    {
        // A name that cannot be resolved yields null, which is not in the set, so it is refused as
        // well.
        System.Type type = System.Type.GetType(typeName + ", " + assemblyName);
        if (!allowed.Contains(type)) throw new SerializationException("conf.emo names a type that is not saved: " + typeName);
        return type;
    }
}
