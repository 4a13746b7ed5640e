/*
 * Test harness driving a LOGIN component and DBManager's static completion tables. register and
 * logoutlogin look up a test user name by the number typed in usernr, fill LOGIN's fields with it,
 * then call register or login; up increments that number. clickkk fills both tables with random
 * chains of values, and getrandomexamvalue rerolls column 4. The two save methods push both tables
 * through LOGIN.CallSave_completed and then redraw flip, the threshold used by the next fill. The
 * fields k and m are shared loop counters.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;


public class ___TTTEST_DB : MonoBehaviour
{
        public LOGIN LOGIN;
    int k;
    int m;
    public TMP_InputField usernr;
    List<string> users = new List<string>()
    { "Test Student 01","Test Student 02","Test Student 03","Test Student 04","Test Student 05",
"Test Student 06","Test Student 07","Test Student 08","Test Student 09","Test Student 10",
"Test Student 11","Test Student 12","Test Student 13","Test Student 14","Test Student 15",
"Test Student 16","Test Student 17","Test Student 18","Test Student 19","Test Student 20",
"Test Student 21"};
    int user;
    int flip = 5;
    /// <summary>
    /// true selects DBManager.completedC and false selects DBManager.completed. Writes through the
    /// returned array land in those static tables.
    /// </summary>
    public int[][] targ(bool b)
    {
        if (b)
        {
            return DBManager.completedC;
        } else {
            return DBManager.completed;
        }
    }

    public void up()
    {
        // int.Parse throws a FormatException if the field does not hold an integer.
        usernr.text = (int.Parse(usernr.text) + 1).ToString();
    }
     public void register()
    {
        LOGIN.Logout();
        // The number indexes users directly, so 0 picks "Test Student 01" and any value above 20
        // throws ArgumentOutOfRangeException.
        user = int.Parse(usernr.text);
        LOGIN.nameField.text = users[user];
        // The user name is also used as the password.
        LOGIN.passwordField.text = users[user];
LOGIN.CallRegister();
    }
    public void logoutlogin()
    {
        LOGIN.Logout();
        user = int.Parse(usernr.text);
        LOGIN.nameField.text = users[user];
        LOGIN.passwordField.text = users[user];
        // Unlike register, login also sets the teacher field, here to 2.
        LOGIN.teacherField.text = "2";
        LOGIN.CallLogin();
    }
    public void updateteacher()
    {
        LOGIN.teacherFieldupdate.text = "5";
        LOGIN.CallUpdateTeacher();
    }

    public void logoutlogin2()
    {
        clickkk();
        LOGIN.CallSave_completed(true);
        LOGIN.CallSave_completed(false);
        // flip is redrawn after saving, so it only affects the next clickkk. Integer Random.Range
        // excludes its upper bound, giving 2 to 7.
        flip = Random.Range(2, 8);
    }
    public void setrandomexamvalue()
    {
        getrandomexamvalue();
        LOGIN.CallSave_completed(true);
        LOGIN.CallSave_completed(false);
        flip = Random.Range(2, 8);
    }
    public void getrandomexamvalue()
    {
        // Only rows whose column 3 is 10 get a new value from 0 to 9 in column 4. Each table needs
        // six rows of at least five entries here.
        for (k=0;k<6;k++)
        {
            if (targ(true)[k][3] == 10) { targ(true)[k][4] = Random.Range(0, 10); }
            if (targ(false)[k][3] == 10) { targ(false)[k][4] = Random.Range(0, 10); }
        }
    }
 public void clickkk()
    {
        DBManager.genemptycompleted();
        // The loops below need six rows, with at least five entries per completedC row and four
        // per completed row.
        for (k = 0; k < 6; k++)
        {
            // Each draw of 0 to 9 becomes 10 when it is above flip; with flip 5, draws of 6 to 9
            // do. A later entry is drawn only if the one before it is 10, so each chain stops at
            // the first value below 10.
            targ(true)[k][0] = Random.Range(0, 10);
            if (targ(true)[k][0] > flip) { targ(true)[k][0] = 10; }
            print("gen 10 " + m);
            for (m = 0; m < 5; m++)
            {
                if (m > 0 && targ(true)[k][m - 1] == 10)
                {  targ(true)[k][m] = Random.Range(0, 10);
                    // Column 4 is never raised to 10 and keeps its raw draw.
                    if (targ(true)[k][m] > flip && m < 4) { targ(true)[k][m] = 10; }
                }
            }

            targ(false)[k][0] = Random.Range(0, 10);
            if (targ(false)[k][0] > flip) { targ(false)[k][0] = 10; }
            for (m = 0; m < 4; m++)
            {
                if (m > 0 && targ(false)[k][m - 1] == 10)
                { targ(false)[k][m] = Random.Range(0, 10);
                    if (targ(false)[k][m] > flip) { targ(false)[k][m] = 10; }
                }
            }

            for (m = 0; m < 5; m++)
            {
                
            }
            
            
         
        }
    }

    /// <summary>
    /// Logs each of the six rows of both tables as index-value pairs. The column count comes from
    /// completed, so any completedC entries beyond that length are not shown.
    /// </summary>
    public void print()
    {
        for (k=0;k<6;k++)
        {
            string s = "DBManager completed = " + k;
            string c = "DBManager completedC = " + k;
            for (m=0;m<DBManager.completed[k].Length;m++)
            {
                s = s + " - [" + m + "-" + DBManager.completed[k][m] + "]";
                c = c + " - [" + m + "-" + DBManager.completedC[k][m] + "]";
                }
            // These calls resolve to MonoBehaviour's static print(object), not to this
            // parameterless print.
            print(s);
            print(c);
        }
    }
}
