/*
 * Holds the logged-in user's progress in static fields: two 6-by-5 integer grids of completion
 * values, one chosen by a contracted flag, and a 6-by-5 grid of open flags. The gen methods
 * allocate these grids, and they must run before the restore methods fill them from
 * comma-separated strings. completed_to_string writes the matching string one room at a time.
 */
using System.Collections.Generic;
using UnityEngine;


//handles data about player progress
public static class DBManager
{
    
    public static string username;
    public static int id;
    public static int teacherid;

    public static int[][] completed;
    public static int[][] completedC;
    public static List< List < bool > > OPEN;

    public static int CONTRACT; // 0 = non-, 1 = contractions

    /// <summary>
    /// Logged in means only that username is set. LogOut clears the name but keeps the ids and
    /// progress.
    /// </summary>
    public static bool LoggedIn { get { return username != null; } }

    public static void LogOut()
    {
        username = null;
    }
    
    public static void genemptycompleted(){
        completed = new int [6][];
        completedC = new int [6][];

			for(int i = 0; i < 6; i ++){
				completed[i] = new int[5];
				completedC[i] = new int[5];
				for (int j = 0; j < 5; j ++){
					completed[i][j] = 0;
					completedC[i][j] = 0;
				}
			}
    }


     public static void genemptyopen(){
        OPEN = new List< List<bool> >();
	   for(int i = 0; i < 6; i ++){
		OPEN.Insert(i, new List<bool>());
		for (int j = 0; j <= 4; j ++){
			OPEN[i].Insert(j,false);
		}
	}
    }



    public static string completed_to_string(bool contracted){
        string str = "";

    for (int i = 0; i < 6; i ++){
            for (int j = 0; j < 5; j ++){
                if (contracted){
                    str += completedC[i][j] + "";
                }
                else{
                    str += completed[i][j] + "";
                }
                
                str += ",";
            }
        }
        
        // Dropping the trailing comma leaves 30 values separated by 29 commas; an empty grid gives
        // thirty comma-separated zeros.
        str = str.Substring(0, str.Length - 1);
        return str;
    }

    public static void restore_completed(string str, bool contracted){
        string[] splitString = str.Split(new char[] {','});
        int roomnr = 0;
        int cnt = 0;
        for (int i = 0; i < splitString.Length; i ++){
            // Entry i goes to room i / 5 and slot i % 5, so entry 7 is room 1, slot 2. More than
            // 30 entries run past the sixth room, and a non-numeric entry makes int.Parse throw.
            int k = i % 5;
            if (contracted){
                completedC[roomnr][k] = int.Parse(splitString[i]);
            }
            else{
                completed[roomnr][k]= int.Parse(splitString[i]);
            }
          
            cnt ++;
            if (cnt == 5){
                cnt = 0;
                roomnr ++;
            }


        }
    }

    public static void restore_open(string str){
        string[] splitString = str.Split(new char[] {','});
        int roomnr = 0;
        int cnt = 0;
        for (int i = 0; i < splitString.Length; i ++){
            int k = i % 5;
            // Only the exact token f means closed. Any other text, an empty token included, marks
            // the slot open.
            if ((splitString[i] == "f")){
                OPEN[roomnr][k]= false;
            }
            else{
                OPEN[roomnr][k]= true;
            }
            cnt ++;
            if (cnt == 5){
                cnt = 0;
                roomnr ++;
            }
        }
    }

    public static void printopen(){
        
        string s = "";
        for (int i = 0; i < 6; i ++){
            for (int j = 0; j <= 4; j ++){
                s += OPEN[i][j] + "";
            }
        }
        Debug.Log("open " + s);
    }

}
