/*
 * Shows per-level progress: numbered balls tinted from colors, with only displaylevel at full
 * opacity, five score bars, a tense label and optional delete boxes. showlevel picks the level and
 * redraws everything. Scores come from main.COMP()[level][item] on a 0–10 scale, where 10 counts
 * as completed.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ui_overview : MonoBehaviour
{
    public GameObject[] balls;
    public GameObject[] recs;
    public GameObject[] scorebar;
    public GameObject[] completedelement;
    public GameObject gold;
    public GameObject deletebutton;
    public GameObject deleteboxes;
    public GameObject[] box;

    public int displaylevel;
    public Color32[] colors;
    public main main;
    public TextMeshProUGUI tense;
    
    /// <summary>
    /// Loop counters stored as fields and reused by several methods.
    /// </summary>
    private int k;
    private int m;

    // Start is called before the first frame update
    void Start()
    {
        k = 0;
        while (k < balls.Length)
        {
            // Each ball shows its 1-based number in two text children, e.g. balls[0] shows 1.
            balls[k].transform.Find("txt black").GetComponent<TextMeshProUGUI>().text = (k+1).ToString();
            balls[k].transform.Find("txt white").GetComponent<TextMeshProUGUI>().text = (k+1).ToString();
            k++;
        }

        setballcolors();
        setverbtimetext();
        deleteboxes.SetActive(false);
    }

    void setballcolors()
    {
        k = 0;
        while (k < balls.Length)
        {
            // colors needs at least balls.Length entries.
            Color32 c = colors[k];
            if (displaylevel != k)
            {
                // Alpha 64 of 255 dims every ball except the displayed level.
                c.a = 64;
            }
            balls[k].transform.Find("col").GetComponent<Image>().color = c;
            k++;
        }
    }

    public void showlevel(int nr)
    {
        displaylevel = nr;
        setballcolors();
        updatescorebars();
        setverbtimetext();
        set_boxes_visibility();
    }

    public void refresh()
    {
        showlevel(displaylevel);
        // The delete button is hidden in progressive dynamic mode or when logged in.
        if (main.doprogressive_dynamic || DBManager.LoggedIn)
        {
            deletebutton.SetActive(false);
        }
        else
        {
            deletebutton.SetActive(true);
        }
    }

    void setverbtimetext()
    {
        var str = "";
        // Levels 0–5 map to tense names; any other value leaves the label empty.
        switch (displaylevel)
        {
            case 0:
                str = "Simple Present";
                break;
            case 1:
                str = "Simple Past";
                break;
            case 2:
                str = "Present Perfect";
                break;
            case 3:
                str = "Present Continuous";
                break;
            case 4:
                str = "Future (will)";
                break;
            case 5:
                str = "Future (going to)";
                break;
        }

        tense.text = str;
    }
    public void updatescorebars()
    {
        m = 0;
        while (m < 5)
        {
            scorebar[m].GetComponent<scorebar>().setscore(main.COMP()[displaylevel][m]);
            if (main.COMP()[displaylevel][m] == 10)
            {
                completedelement[m].SetActive(true);
            }
            else
            {
                completedelement[m].SetActive(false);
            }

            Color32 c;
            // main.progress holds the level at [0] and the item at [1]; that item gets a green
            // tint, the rest amber.
            if (main.doprogressive_dynamic && m == main.progress[1] && displaylevel == main.progress[0])
            {
                // Alpha rises 20 per point from 55: score 0 gives 55, 5 gives 155, 10 gives 255.
                c = new Color32(32,96,0,(byte)(55 + main.COMP()[displaylevel][m] * 20));
            }
            else
            {
                c = new Color32(128,96,0,(byte)(55 + main.COMP()[displaylevel][m] * 20));   
            }
            
            recs[m].GetComponent<Image>().color = c;
            m++;
        }
    }

    public void setgold(bool b)
    {
        gold.SetActive(b);
    }

    public void clearprogress(int a)
    {
        // Sets item a of the displayed level to 0, then redraws the bars and delete boxes.
        main.update_completed(displaylevel, a, 0);
        updatescorebars();
        set_boxes_visibility();
    }

    public void toggledeleteboxes()
    {
        // Has no effect in progressive dynamic mode, where the delete button is also hidden.
        if (main.doprogressive_dynamic) return;
        deleteboxes.SetActive(!deleteboxes.activeInHierarchy);
        set_boxes_visibility();
    }

    public void set_boxes_visibility()
    {
        k = 0;
        while (k < 5)
        {
            // A delete box appears only for items with a nonzero score.
            if (main.COMP()[displaylevel][k] == 0)
            {
                box[k].SetActive(false);
            }
            else
            {
                box[k].SetActive(true);
            }

            k++;
        }
    }
}
