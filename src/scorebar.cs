/*
 * Ten checkbox objects form a score bar. setscore lights the yellow mark on the first nr boxes and
 * clears the rest, clear sets the score to zero, and setred and noreds toggle the red marks. With
 * allyellow set, Start fills all ten.
 */
using UnityEngine;

public class scorebar : MonoBehaviour
{
    public GameObject[] obj;
    public float mark_scale = 1f;
    public float mark_tilt = 0f;
    public bool allyellow = false;
    public int currentscore = 0;

	void Start ()
    {
        if ( allyellow)
        {
            setscore (10);
            
        }
	}
	void Update ()
    {
	}

    public void clear ()
    {
        setscore (0);
    }
    public void setscore(int nr)
    {
        // currentscore keeps the index of the last lit box for setred: setscore(3) stores 2 and
        // lights boxes 0 to 2.
        currentscore = nr-1;
        for ( int i = 0; i < 10; i++)
        {
            // Scale and tilt are written to each checkmark only when they differ from 1 and 0.
            if ( mark_scale != 1f)
            {
                obj [i].GetComponent<checkbox> ().checkmark.transform.localScale = new Vector3 (mark_scale, mark_scale, mark_scale);
            }
            if ( mark_tilt != 0f)
            {
                obj [i].GetComponent<checkbox> ().checkmark.transform.localRotation = Quaternion.Euler(0,0, mark_tilt);
            }
            if ( i<nr)
            {
                obj[i].GetComponent<checkbox>().yellow.SetActive (true);
            }
            else
            {
                obj[i].GetComponent<checkbox>().yellow.SetActive (false);
            }
        }
    }
    public void setred()
    {
        // Marks the last filled box red; with no score set (currentscore -1) the first box.
        obj [Mathf.Max (currentscore, 0)].GetComponent<checkbox> ().red.SetActive (true);
    }
    public void noreds()
    {
        for ( int i = 0; i < 10; i++)
        {
            obj[i].GetComponent<checkbox>().red.SetActive (false);

        }
    }
}
