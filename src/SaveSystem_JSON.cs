using System.IO;
using UnityEngine;

/// <summary>
/// Keeps the JSON save as text in one file under the persistent data folder.
/// </summary>
public static class SaveSystem_JSON
{
    static string SAVE_FOLDER;
    static string SAVE_FILE;

    public static void Init()
    {
        SAVE_FOLDER = Application.persistentDataPath;
        SAVE_FILE = Path.Combine(SAVE_FOLDER, "save.json");
        if (!Directory.Exists(SAVE_FOLDER))
        {
            Directory.CreateDirectory(SAVE_FOLDER);
        }
    }

    public static void Save(string saveString)
    {
        File.WriteAllText(SAVE_FILE, saveString);
    }

    public static string Load()
    {
        if (File.Exists(SAVE_FILE))
        {
            return File.ReadAllText(SAVE_FILE);
        }
        return null;
    }

    public static void delete()
    {
        File.Delete(SAVE_FILE);
    }
}
