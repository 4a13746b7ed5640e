/*
 * Controls the main menu overlay: opening and closing it, showing one sub-panel at a time over a
 * grey backdrop, and a shared confirmation dialog whose action is chosen by confirmtype. While the
 * menu is open, main.BLOCKER is shown and keyboardoff on the player controller follows the
 * argument of showhide_mainmenu.
 */
using UnityEngine;
using TMPro;

public class MAINMENU : MonoBehaviour
{
    public main main;
    public playercontroller playercontroller;
    public GameObject confirmation;
    public TextMeshProUGUI confirmationtext;
    public int confirmtype;
    public TextMeshProUGUI versionnumber;
    public GameObject hiddenbutton1;
    public GameObject hiddenbutton2;
    public GameObject hiddenbutton3;
    public GameObject adminbutton;
    public GameObject logo;
    public GameObject grey;
    public GameObject[] sub;

    void Awake()
    {
    }
    public void unhidehidden2(){hiddenbutton2.SetActive(true);}
    public void unhidehidden3(){hiddenbutton3.SetActive(true);}
    public void unhideadminbutton(){adminbutton.SetActive(true);}

    void Start()
    {
        grey.SetActive(false);
        logo.SetActive(true);
        versionnumber.SetText(main.versiontxt,true);
        hidesubs();
    }


    public void showhide_mainmenu(bool b)
    {
        // The menu always flips its own active state; b does not choose the direction, only
        // whether grey and the subs are hidden and what keyboardoff becomes. BLOCKER then follows
        // the new state.
        gameObject.transform.gameObject.SetActive(!gameObject.transform.gameObject.activeInHierarchy);
        main.BLOCKER.SetActive(gameObject.transform.gameObject.activeInHierarchy);
        if(b==false)
        {
            grey.SetActive(false);
            hidesubs();
        }
        main.playercontroller.keyboardoff=b;
    }

    public void showconfirmation(bool b)
    {
        confirmation.SetActive(b);
    }

    public void confirm_exit()
    {
        Application.Quit();
    }

    public void hidesubs()
    {
        for(int i=0;i<sub.Length;i++)
        {
            sub[i].SetActive(false);
        }
    }

    public void showsub(int nr)
    {
        // All subs are hidden first so that only sub[nr] shows; nr must be a valid index into sub.
        hidesubs();
        grey.SetActive(true);
        sub[nr].SetActive(true);
    }    
    
    
    public void confirm_reset()
    {
        showconfirmation(false);
        main.DeletePlayer();
        Application.Quit();
    }

    public void confirm_startpoint()
    {
        playercontroller.ingame=false;
        playercontroller.init();
        main.BLOCKER.SetActive(false);
        playercontroller.player.transform.position=main.teleports[0].transform.position;
        showconfirmation(false);
    }

    public void cancel()
    {
        main.BLOCKER.SetActive(false);
        showconfirmation(false);
    }
    public void back()
    {
        main.LOGIN.reset();
    }

    public void settext(string str)
    {
        confirmationtext.SetText(str,true);
    }

    public void confirm()
    {
        // confirmtype selects the action: 0 quits, 1 deletes the save and then quits, 2 sends the
        // player back to teleports[0]; any other value does nothing.
        switch(confirmtype)
        {
            case 0:
            confirm_exit();
            break;
            case 1:
            confirm_reset();
            break;
            case 2:
            confirm_startpoint();
            break;
        }
    }
}
