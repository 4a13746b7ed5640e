/*
 * Holds references to the stage screen's panels and buttons and shows or hides them on request.
 */
using UnityEngine;

public class UI_stage : MonoBehaviour
{
    public GameObject pics;
    public GameObject[]buts;
    public GameObject[]completedelement;
    public GameObject STAGE;
    public GameObject CHOICE;
    public GameObject CHOICEnormal;
    public GameObject CHOICEexam;
    public GameObject nexticon;


    public void showhide_nextbutton(bool b)
    {
        nexticon.SetActive(b);
        // buts needs at least five entries; index 4 is paired with nexticon.
        buts[4].SetActive(b);
    }

    public void showhideSTAGE(bool b)
    {
        STAGE.SetActive(b);
    }
    public void showhideCHOICE(bool b)
    {
        CHOICE.SetActive(b);
    }
}
