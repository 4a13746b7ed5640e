/*
 * Debug-panel handlers acting on main and playercontroller. They toggle the button group, pause or
 * resume time, toggle fog, teleport the player, print or reset completion data, and force a level
 * to a finished state. The first three input fields mirror main.progress[0..2] and refresh
 * whenever the panel is shown or a level is finished. The fourth field supplies the fog value, and
 * the panel starts hidden.
 */
using UnityEngine;
using UnityEngine.UI;
public class showtestingbuttons : MonoBehaviour {
    public main main;
    public playercontroller playercontroller;

    public GameObject buts;
    public TMPro.TMP_InputField _tekst1;
    public TMPro.TMP_InputField _tekst2;
    public TMPro.TMP_InputField _tekst3;
        public GameObject mousehit;
     public TMPro.TMP_InputField _tekst4;

    void Start ()
    {
        buts.SetActive(false);
    }

bool fog = false;
    public void setfog()
    {
        // Successive presses alternate fog on and off, each time with the parsed field value. A
        // non-numeric field throws.
        fog = !fog;
        main.setfog(float.Parse(_tekst4.text), fog);
    }
    public void clicker()
    {
        // activeInHierarchy is read after SetActive, so the fields refresh only when the panel has
        // just become visible and its parents are active.
        buts.SetActive(!buts.activeInHierarchy);
        if (buts.activeInHierarchy) { updatefields(); }
    }

    public void freeze()
    {
        // Any scale other than exactly 1, such as a custom speed, is reset to 1 rather than
        // frozen.
        if (Time.timeScale == 1.0f) { Time.timeScale = 0f; } else { Time.timeScale = 1.0f; }
    }

    public void toggleshowmousehit()
    {
        mousehit.SetActive(!mousehit.activeInHierarchy);
    }

    public void updatefields()
    {
        _tekst1.text = main.progress[0].ToString();
        _tekst2.text = main.progress[1].ToString();
        _tekst3.text = main.progress[2].ToString();
    }

    public void clearlog()
    {
        Debug.Log("EMO PJ Log");
    }
    public void genlog()
    {
        Debug.Log("EMO PJ Log");
    }
    public void genlogwarning()
    {
        Debug.LogWarning("EMO PJ LogWarning");
    }
    public void genlogerror()
    {
        Debug.LogError("EMO PJ LogError");
    }

    public void generror()
    {
        // GameObject.Find returns null when nothing named "aaa" exists, so this line then throws.
        GameObject.Find("aaa").transform.localScale = new Vector3(1, 1, 1);
    }
    public void unpause()
    {
        Time.timeScale = 1;
    }
    public void emotostart()
    {
        playercontroller.player.transform.position=main.teleports[0].transform.position;
    }

        public void printcompleted()
    {
        main.print_completed();
    }
        public void printopen()
    {
        main.print_open();
    }
    public void finishlevel(int nr)
    {
        // progress becomes {nr, 4, 9}. Through main.update_completed, entries 0 to 3 of row nr are
        // set to 10 and entry 4 to 9.
        main.progress[0] = nr;
        main.progress[1] = 4;
        main.progress[2] = 9;
        main.update_completed(nr, 0, 10);
        main.update_completed(nr, 1, 10);
        main.update_completed(nr, 2, 10);
        main.update_completed(nr, 3, 10);
        main.update_completed(nr, 4, 9);
        // Shows the new progress values in the input fields.
        updatefields();
        
    }
    public void speed1()
    {
        Time.timeScale = 1;
    }

    public void gencompleted()
    {
        main.create_blank_completed();
    }


    public void delcompleted()
    {
        main.del_blank_completed();
    }
}
