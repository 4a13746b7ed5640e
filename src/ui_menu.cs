/*
 * Runs a confirmation dialog whose confirm action depends on confirmtype. Both cancel and the
 * startpoint choice hide main.BLOCKER.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ui_menu : MonoBehaviour
{
    public main main;
    public playercontroller playercontroller;
    public GameObject confirmation;
    public TextMeshProUGUI confirmationtext;
    public int confirmtype;

    // Start is called before the first frame update
    void Start()
    {
        showconfirmation(false);
        settext("hoi");
    }

    public void showconfirmation(bool b)
    {
        confirmation.SetActive(b);
    }
    
    public void confirm_exit()
    {
        Application.Quit();
    }

    public void confirm_reset()
    {
        showconfirmation(false);
        main.DeletePlayer();
        Application.Quit();
    }

    public void confirm_startpoint()
    {
        playercontroller.ingame = false;
        // ingame is cleared before init, then the player is placed at the first teleport.
        playercontroller.init();
        main.BLOCKER.SetActive(false);
        playercontroller.player.transform.position = main.teleports[0].transform.position;
        showconfirmation(false);
    }

    public void cancel()
    {
        main.BLOCKER.SetActive(false);
        showconfirmation(false);
    }
    
    public void settext(string str)
    {
        confirmationtext.SetText(str);
    }

    public void confirm()
    {
        // confirmtype must be set before confirm: 0 quits, 1 deletes the player and quits, 2
        // returns to the start; any other value does nothing.
        switch (confirmtype)
        {
            case 0: confirm_exit();
                break;
            case 1: confirm_reset();
                break;
            case 2: confirm_startpoint();
                break;
        }
    }
    
}
