/*
 * Persists game progress kept on a main component as JSON through SaveSystem_JSON, which Awake
 * initializes before any save or load. save copies fields of main into the private SaveObject,
 * serializes it with JsonUtility and passes the string on. load reverses that path; when the
 * stored text yields no object, it seeds defaults on main and writes them straight back.
 * JsonUtility cannot serialize jagged arrays, so the 6 by 5 completed grid is stored as a flat
 * Vector2 array with each value in y.
 */
using UnityEngine;

public class JSON_handler : MonoBehaviour
{
    public main main;

    private void Awake()
    {
        SaveSystem_JSON.Init();
    }


    /// <summary>
    /// Rebuilds a rows by cols grid from a flat row-major array and reads only y, e.g. with 5
    /// columns, row 2, col 3 comes from element 13. v2 must hold at least rows*cols entries, and
    /// the int cast truncates any fractional y toward zero.
    /// </summary>
    private int[][] V2_to_Array(Vector2[] v2, int rows, int cols)
    {
        int[][] array = new int[rows][];

        for (int row = 0; row < rows; row++)
        {
            array[row] = new int[cols];

            for (int col = 0; col < cols; col++)
            {
                int index = row * cols + col;
                array[row][col] = (int)v2[index].y;
            }
        }

        return array;
    }

    /// <summary>
    /// Flattens row-major so V2_to_Array can invert it with the same index formula. x records the
    /// column but is never read back. A must have rows rows of at least cols entries each.
    /// </summary>
    private Vector2[] Array_to_V2(int[][] A, int rows, int cols)
    {
        Vector2[] v2 = new Vector2[rows * cols];

        for (int row = 0; row < rows; row++)
        {
            for (int col = 0; col < cols; col++)
            {
                int index = row * cols + col;
                v2[index] = new Vector2(col, A[row][col]);
            }
        }

        return v2;
    }

    public void save()
    {
        // The 6 by 5 dimensions passed here must match those used in load, or the grid is read
        // back shifted or out of range.
        SaveObject saveObject = new SaveObject
        {
            version = main.version,
            tutorial = main.tutorial,
            introcompleted = main.introcompleted,
            lastposition = main.lastposition,
            savepoint = main.savepoint,
            musicvolume = main.musicvolume,
            CONTRACT = main.CONTRACT,
            doprogressive = main.doprogressive,
            progress = main.progress,
            openlevels = main.openlevels,
            MEM_S = main.MEM_S, MEM_V = main.MEM_V, MEM_T = main.MEM_T, MEM_Q = main.MEM_Q,
            completedv2 = Array_to_V2(main.completed, 6, 5)
        };

        string json = JsonUtility.ToJson(saveObject);
        SaveSystem_JSON.Save(json);
    }



    public void load()
    {
        string loadedJson = SaveSystem_JSON.Load();

        SaveObject loadObject = JsonUtility.FromJson<SaveObject>(loadedJson);
        // A null result is treated as a first run: main gets fresh defaults instead of stored
        // values.
        if (loadObject == null)
        {
            Debug.Log(loadedJson);
            print("is NULL");

            main.MEM_INIT1();
            main.MEM_INIT2();
            main.MEM_Q[0] = true;
            main.MEM_T[0] = true;
            main.musicvolume = main.Audio.defaultvolume;


            // Writes the defaults back so later loads find a stored object.
            save();
            return;
        }

        print("is NOT NULL");
        main.version = loadObject.version;
        main.tutorial = loadObject.tutorial;
        main.introcompleted = loadObject.introcompleted;
        main.lastposition = loadObject.lastposition;
        main.savepoint = loadObject.savepoint;
        main.musicvolume = loadObject.musicvolume;
        main.CONTRACT = loadObject.CONTRACT;
        main.doprogressive = loadObject.doprogressive;
        main.progress = loadObject.progress;
        main.openlevels = loadObject.openlevels;
        main.MEM_S = loadObject.MEM_S; main.MEM_V = loadObject.MEM_V; main.MEM_T = loadObject.MEM_T; main.MEM_Q = loadObject.MEM_Q;
        main.completed = V2_to_Array(loadObject.completedv2, 6, 5);
    }

    public void delete()
    {
        SaveSystem_JSON.delete();
    }


    /// <summary>
    /// JSON keys come from these field names, so a renamed field loads with its default value from
    /// existing saves.
    /// </summary>
    private class SaveObject
    {
        public int version;
        public int[] progress;
        public bool[] openlevels;
        public bool[] MEM_S, MEM_V, MEM_T, MEM_Q;
        public Vector3 lastposition;
        public int savepoint;
        public bool tutorial, doprogressive, CONTRACT, introcompleted;
        public float musicvolume;
        public Vector2[] completedv2;
    }
}
