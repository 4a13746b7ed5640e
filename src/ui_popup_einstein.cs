/*
 * Shows at most one popup object by key: example, thumbsup, study and pointer select obj[0] to
 * obj[3], so obj needs at least four entries. Any other key leaves all of them hidden.
 */
using UnityEngine;

public class ui_popup_einstein : MonoBehaviour
{
    public GameObject[] obj;

    void Start()
    {
        
    }

    public void show(string str, string txt = "")
    {
        hideall();
        switch (str)
        {
            case "example": obj[0].SetActive(true);
                break;
            case "thumbsup": obj[1].SetActive(true);
                break;
            case "study": obj[2].SetActive(true);
                break;
            case "pointer": obj[3].SetActive(true);
                break;
        }
    }

    public void hideall()
    {
        foreach (var o in obj)
        {
            o.SetActive(false);
        }
    }
}
