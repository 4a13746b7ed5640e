/*
 * Drives the account panel: it switches between the choose, form and info panels and talks to a
 * server by posting multipart forms to scripts under url_server, reading plain-text replies that
 * start with "0" on success or a "#" code on failure. Each Call* method starts a coroutine that
 * sends one request, updates txt_message and the loading spinner, then disposes the request. A
 * successful login splits the tab-separated reply into DBManager and main state, saves the player,
 * and starts a chain of refresh coroutines that polls for teacher messages every 60 seconds until
 * Logout stops it. Teacher commands from those replies change tutorial and audio settings on main.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class LOGIN : MonoBehaviour
{
    public main main;
    public GameObject CHOSE;
    public GameObject DO;
    public GameObject INFO;
    public GameObject loading;

    public Button choose_register;
    public Button choose_login;

    public Button but_register;
    public Button but_login;

    public InputField nameField;
    public InputField passwordField;
    public InputField teacherField;

    public Text txt_message;
    public Text username;
    public Text txt_teacher_id;
    public Text id;

    public InputField teacherFieldupdate;
    public Button but_updateteacher;
    public Button logout;

    /// <summary>
    /// Set to true when the developer check replies "yes"; nothing in this class sets it back to
    /// false.
    /// </summary>
    public bool DEV_do_voice;


    //URL
    public string url_server="https://gameserver.example/hepigame/";

    /// <summary>
    /// Each script name below is appended to url_server to form a request path, e.g. url_server +
    /// url_login for the login request.
    /// </summary>
    public string url_checkupdate = "checkupdate.php";
    public string url_register = "register.php";
    public string url_login = "login.php";
    public string url_update_teacherid= "update_teacherid.php";
    public string url_update_completed= "update_completed.php";
    public string url_developer= "developer.php";
    public string url_clearmsg= "clearmsg.php";
    public string url_check_teachermessage = "check_teachermessage.php";

    /// <summary>
    /// Handle of the most recently scheduled refresh coroutine; Logout stops it to break the
    /// polling chain.
    /// </summary>
    private Coroutine REFRESH;


    // Start is called before the first frame update
    void Start()
    {
        // Panels are laid out first; the update check then runs in the background and may show the
        // update notice once its reply arrives.
        reset();
        CallcheckUpdate();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    IEnumerator refresh()
{
    yield return new WaitForSeconds(60f);
    // The next refresh is scheduled before the message check, so REFRESH always points at the
    // pending link and StopCoroutine in Logout halts the chain; each link waits 60 s, giving one
    // check per minute.
    REFRESH=StartCoroutine(refresh());
     call_check_message();
}

    /// <summary>
    /// Restores the layout from DBManager.LoggedIn: logged-in users see INFO, others see CHOSE; the
    /// form panel DO is always hidden and both action buttons are re-enabled so the next chose call
    /// can pick one.
    /// </summary>
    public void reset()
    {
        gameObject.transform.gameObject.SetActive(true);
        but_login.gameObject.SetActive(true);
        but_register.gameObject.SetActive(true);
        if(DBManager.LoggedIn)
        {
            CHOSE.SetActive(false);
            DO.SetActive(false);
            INFO.SetActive(true);
        }
        else
        {
            CHOSE.SetActive(true);
            DO.SetActive(false);
            INFO.SetActive(false);
        }
        loading.SetActive(false);
        but_updateteacher.gameObject.SetActive(false);
        txt_message.text="";
        txt_teacher_id.gameObject.SetActive(true);
    }

    /// <summary>
    /// nr 1 shows the login form without the teacher field; any other value shows the register form
    /// with it.
    /// </summary>
    public void chose(int nr) 
    {
        CHOSE.SetActive(false);
        DO.SetActive(true);
        if(nr==1)
        {
            but_register.gameObject.SetActive(false);
            but_login.gameObject.SetActive(true);
            teacherField.gameObject.SetActive(false);
            // The teacher id label is hidden only in login mode; the register branch leaves it as
            // it was, and reset turns it back on.
            txt_teacher_id.gameObject.SetActive(false);
        }                 
        else                 
        {            
            but_register.gameObject.SetActive(true);
            but_login.gameObject.SetActive(false);
            teacherField.gameObject.SetActive(true);
        }
    }



    public void CallcheckUpdate()
    {
        StartCoroutine(checkUpdate());
    }

    IEnumerator checkUpdate()
    {
        List<IMultipartFormSection> payload=new List<IMultipartFormSection>();
        string path=url_server+url_checkupdate;
        UnityWebRequest www=UnityWebRequest.Post(path,payload);
        yield return www.SendWebRequest();

        Debug.Log("CallcheckUpdate downloadHandler.text = "+www.downloadHandler.text);
        Debug.Log("www.responseCode = "+www.responseCode);
        // The notice shows only on HTTP 200 when the body differs from main.versiontxt and is not
        // the "waitforplaystore" marker; e.g. body "1.4" against versiontxt "1.3" shows it, a body
        // equal to versiontxt does not.
        if(www.responseCode==200&&www.downloadHandler.text!=main.versiontxt&&www.downloadHandler.text!="waitforplaystore")
        {
            showhide_ui_update(true);
        }
        www.downloadHandler.Dispose();
        www.Dispose();
    }

    public void showhide_ui_update(bool b)
    {
        main.ui_updatesavailable.SetActive(b);
    }

    public void gotoupdate()
    {
        // Opens the fixed store listing in the platform's browser or store app.
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.exampledesign.hepi");
    }


    public void CallRegister()
    {
        StartCoroutine(Register());
    }

    /// <summary>
    /// Posts name, password and teacherid to the register script and maps the reply prefix to a
    /// message: "0" success, "#1" network error, "#3" name taken, "#9" invalid name, anything else
    /// Failed with the raw body logged.
    /// </summary>
    IEnumerator Register()
    {
        loading.SetActive(true);
        txt_message.text="Creating account";

        List<IMultipartFormSection> payload=new List<IMultipartFormSection>();
        payload.Add(new MultipartFormDataSection("name",nameField.text));
        payload.Add(new MultipartFormDataSection("password",passwordField.text));
        payload.Add(new MultipartFormDataSection("teacherid",teacherField.text));

        string path=url_server+url_register;
        UnityWebRequest www=UnityWebRequest.Post(path,payload);
        yield return www.SendWebRequest();

        loading.SetActive(false);
        Debug.Log("Register downloadHandler.text = "+www.downloadHandler.text);
        Debug.Log("www.responseCode = "+www.responseCode);
        if(www.downloadHandler.text.StartsWith("0"))
        {
            txt_message.text="Great! Now log in";
            txt_teacher_id.gameObject.SetActive(false);
            // On success the form switches to login mode, keeping the typed name and password for
            // the next step.
            chose(1);
        }
        else
        if(www.downloadHandler.text.StartsWith("#1"))
        {
            txt_message.text="Network error";            

        }
        else
        if(www.downloadHandler.text.StartsWith("#3"))
        {
            txt_message.text="Username already exists";
        }        
        else
        if(www.downloadHandler.text.StartsWith("#9"))
        {
            txt_message.text="Invalid user name";
        }        
        else
        {
            txt_message.text="Failed";    
            Debug.Log(www.downloadHandler.text);  
            Debug.Log(www.responseCode);  
        }
        www.downloadHandler.Dispose();
        www.Dispose();
    }


    public void call_check_message()
    {
        StartCoroutine(check_message());
    }


    /// <summary>
    /// Polls for a teacher message for the name in nameField. A "0" reply is split on tabs: field 1
    /// is the message, field 2 a command string. A field of one character or fewer counts as empty,
    /// e.g. "0\tHi\t-" shows "Hi" and runs no command.
    /// </summary>
    IEnumerator check_message()
    {
        List<IMultipartFormSection> payload=new List<IMultipartFormSection>();
        payload.Add(new MultipartFormDataSection("name",nameField.text));

        string path=url_server+url_check_teachermessage;
        UnityWebRequest www=UnityWebRequest.Post(path,payload);
        yield return www.SendWebRequest();
        // A reply with fewer than three tab fields throws while indexing; the catch logs it so the
        // request is still disposed below.
        try{
        if(www.downloadHandler.text.StartsWith("0"))
        {
            string[]response=www.downloadHandler.text.Split('\t');

            if(response[1].Length>1)
            {
                main.teachermsg.txt(response[1]);
            }
            else
            {
                Debug.Log("no new msg");
            }

            if(response[2].Length>1)
            {
                handle_teachercommand(response[2]);
            }
        }
        else
        {
            txt_message.text="Failed get teachermessage";
            Debug.Log(www.downloadHandler.text);  
            Debug.Log(www.responseCode);  
        }
        }
        catch{Debug.Log("CRITICAL ERROR check_message");}

        www.downloadHandler.Dispose();
        www.Dispose();
    }


    public void CallLogin()
    {
        StartCoroutine(LoginPlayer());
    }

    IEnumerator LoginPlayer()
    {
        // The two DBManager gen-empty calls run before the request, so they happen whether or not
        // the login succeeds.
        DBManager.genemptycompleted();
        DBManager.genemptyopen();
        loading.SetActive(true);
        txt_message.text="Loging in";

        List<IMultipartFormSection> payload=new List<IMultipartFormSection>();
        payload.Add(new MultipartFormDataSection("name",nameField.text));
        payload.Add(new MultipartFormDataSection("password",passwordField.text));

        string path=url_server+url_login;
        UnityWebRequest www=UnityWebRequest.Post(path,payload);
        yield return www.SendWebRequest();
        loading.SetActive(false);

        Debug.Log("LoginPlayer downloadHandler.text = "+www.downloadHandler.text);

        if(www.downloadHandler.text.StartsWith("0"))
        {
            txt_message.text="You are logged in";
            DO.SetActive(false);
            INFO.SetActive(true);

            // Success reply layout after the leading "0", tab-separated: 1 student id, 2 teacher
            // id, 3 completed data, 4 contracted completed data, 5 open data, 6 contract value, 7
            // teacher message, 8 teacher command, 9 mistakes limit. Fields 1, 2, 6 and 9 must
            // parse as integers, otherwise int.Parse throws and the coroutine ends here.
            string[]response=www.downloadHandler.text.Split('\t');

            print("response[1] = "+response[1]);
            id.text=response[1];
            teacherFieldupdate.text=response[2];

            DBManager.id=int.Parse(response[1]);
            DBManager.teacherid=int.Parse(response[2]);
            DBManager.restore_completed(response[3],false);
            DBManager.restore_completed(response[4],true);
            DBManager.restore_open(response[5]);
            DBManager.CONTRACT=int.Parse(response[6]);
            // As in check_message, message and command fields of one character or fewer are
            // ignored.
            if(response[7].Length>1)
            {
                main.teachermsg.txt(response[7]);
            }
            if(response[8].Length>1)
            {
                handle_teachercommand(response[8]);
            }

            main.mistakes_max=int.Parse(response[9]);



            // The chained assignment gives both the displayed name and DBManager.username the
            // typed name.
            DBManager.username=username.text=nameField.text;

            // Progressive mode is forced off and its toggle locked while logged in; Logout
            // restores both.
            main.doprogressive_dynamic = false;
            main.toggle_progressive.interactable = false;
            main.handle_teachers_contract();

            main.gamestartpoint.restart();
            main.UI_MAINMENU.GetComponent<MAINMENU>().showhide_mainmenu(false);
            // The developer check and the 60-second message polling start only after the UI is
            // set; both read nameField, so it must keep the logged-in name.
            CallDeveloper();
            REFRESH=StartCoroutine(refresh());

            // Ids and credentials are copied into main and then saved, which is how they reach the
            // save file.
            main.ID_student=DBManager.id;
            main.ID_teacher=DBManager.teacherid;
            main.ID_password=main.LOGIN.passwordField.text;
            main.ID_username=main.LOGIN.nameField.text;
            main.SavePlayer();
        }
        else
        if(www.downloadHandler.text.StartsWith("#1"))
        {
            // Error prefixes: "#1" connection failed, "#5" unknown user, "#6" wrong password; any
            // other reply falls to Failed with the body logged.
            txt_message.text="Connection failed";            
        }
        else if(www.downloadHandler.text.StartsWith("#5"))
        {
            txt_message.text="User not found";
        }        
        else
        if(www.downloadHandler.text.StartsWith("#6"))
        {
            txt_message.text="Incorrect password";
        }
        else
        {
            txt_message.text="Failed";    
            Debug.Log(www.downloadHandler.text);  
            Debug.Log(www.responseCode);  
        }
        www.downloadHandler.Dispose();
        www.Dispose();
    }

    public void CallUpdateTeacher()
    {
        StartCoroutine(UpdateTeacher());
    }

    /// <summary>
    /// Sends the teacher id from teacherFieldupdate for the user in nameField; DBManager.teacherid
    /// changes only after a "0" reply, and the field must then parse as an integer.
    /// </summary>
    IEnumerator UpdateTeacher()
    {
        loading.SetActive(true);
        txt_message.text="Loging in";

        List<IMultipartFormSection> payload=new List<IMultipartFormSection>();
        payload.Add(new MultipartFormDataSection("name",nameField.text));
        payload.Add(new MultipartFormDataSection("teacherid",teacherFieldupdate.text));

        string path=url_server+url_update_teacherid;
        UnityWebRequest www=UnityWebRequest.Post(path,payload);
        yield return www.SendWebRequest();
        loading.SetActive(false);

        Debug.Log("UpdateTeacher downloadHandler.text = "+www.downloadHandler.text);

        if(www.downloadHandler.text.StartsWith("0"))
        {
            txt_message.text="Teacher ID saved";

            DBManager.teacherid=int.Parse(teacherFieldupdate.text);
        }
        else
        {
            txt_message.text="Failed";    
            Debug.Log(www.downloadHandler.text);  
            Debug.Log(www.responseCode);  
        }
        www.downloadHandler.Dispose();
        www.Dispose();
    }




    public void CallDeveloper()
    {
        StartCoroutine(Developer());
    }

    /// <summary>
    /// Asks the developer script about the current name and password; only an exact "yes" in field
    /// 1 of a "0" reply turns DEV_do_voice on.
    /// </summary>
    IEnumerator Developer()
    {
        List<IMultipartFormSection> payload=new List<IMultipartFormSection>();
        payload.Add(new MultipartFormDataSection("name",nameField.text));
        payload.Add(new MultipartFormDataSection("password",passwordField.text));

        string path=url_server+url_developer;
        UnityWebRequest www=UnityWebRequest.Post(path,payload);
        yield return www.SendWebRequest();

        Debug.Log("Developer downloadHandler.text = "+www.downloadHandler.text);

        if(www.downloadHandler.text.StartsWith("0"))
        {
            string[]response=www.downloadHandler.text.Split('\t');
            if(response[1] == "yes")
            {
                DEV_do_voice=true;
            }
        }
        else
        {
            txt_message.text="Failed";    
            Debug.Log(www.downloadHandler.text);  
            Debug.Log(www.responseCode);  
        }
        www.downloadHandler.Dispose();
        www.Dispose();
    }


    /// <summary>
    /// Undoes what a login set: progressive mode returns to the saved doprogressive value,
    /// completed data is regenerated, name fields and DBManager.username are cleared, the panels
    /// reset, polling stops and the blanked credentials are saved.
    /// </summary>
    public void Logout()
    {
        main.doprogressive_dynamic=main.doprogressive;
        main.toggle_progressive.interactable = true;
        DBManager.genemptycompleted();
        passwordField.text=username.text=nameField.text=DBManager.username=null;        
        main.handle_teachers_contract();
        reset();
        // REFRESH stays null until a login has started polling.
        if(REFRESH!=null) StopCoroutine(REFRESH);

        main.ID_password="";
        main.ID_username="";

        main.SavePlayer();
    }

    public void VerifyInputs()
    {
        // Login needs a name and a password of at least 4 characters each; register also needs a
        // non-empty teacher field. E.g. "anna"/"abc" enables neither, "anna"/"abcd" enables only
        // login until a teacher id is typed.
        but_login.interactable=(nameField.text.Length>=4 && passwordField.text.Length>=4);
        but_register.interactable=(nameField.text.Length>=4 && passwordField.text.Length>=4 && teacherField.text.Length>0);
    }

    public void show_but_updateteacher()
    {
        // The update button appears only when logged in; reset hides it again.
        if(DBManager.LoggedIn)
        {
            but_updateteacher.gameObject.SetActive(true);
        }
    }

    public void CallSave_completed(bool contracted)
    {
        StartCoroutine(Save_completed(contracted));
    }

   /// <summary>
   /// Sends exactly one completed list: contracted picks the "completedC" field with
   /// completed_to_string(true), otherwise "completed" with false. The teacher id comes from
   /// teacherFieldupdate, not DBManager.teacherid.
   /// </summary>
   IEnumerator Save_completed(bool contracted)
    {
        loading.SetActive(true);
        txt_message.text="Sending completed";

        List<IMultipartFormSection> payload=new List<IMultipartFormSection>();
        payload.Add(new MultipartFormDataSection("name",DBManager.username));
        payload.Add(new MultipartFormDataSection("teacherid",teacherFieldupdate.text));
        if(contracted==true)
        {
        payload.Add(new MultipartFormDataSection("completedC",DBManager.completed_to_string(true)));
        }
        else
        {
        payload.Add(new MultipartFormDataSection("completed",DBManager.completed_to_string(false)));
        }

        string path=url_server+url_update_completed;
        UnityWebRequest www=UnityWebRequest.Post(path,payload);
        yield return www.SendWebRequest();

        loading.SetActive(false);
        Debug.Log("Save_completed downloadHandler.text = "+www.downloadHandler.text);
        Debug.Log("www.responseCode = "+www.responseCode);
        if(www.downloadHandler.text.StartsWith("0"))
        {
            txt_message.text="completed saved";
        }
        else
        {
            txt_message.text="Failed";    
            Debug.Log(www.downloadHandler.text);  
            Debug.Log(www.responseCode);  
        }
        www.downloadHandler.Dispose();
        www.Dispose();
    }

    public void Callclearmsg()
    {
        StartCoroutine(clearmsg());
    }

   /// <summary>
   /// Asks the server to clear the pending teacher message for DBManager.username; success is only
   /// logged.
   /// </summary>
   IEnumerator clearmsg()
    {
        List<IMultipartFormSection> payload=new List<IMultipartFormSection>();
        payload.Add(new MultipartFormDataSection("name",DBManager.username));

        string path=url_server+url_clearmsg;
        UnityWebRequest www=UnityWebRequest.Post(path,payload);
        yield return www.SendWebRequest();

        if(www.downloadHandler.text.StartsWith("0"))
        {
            Debug.Log("msg cleared");
        }
        else
        {
            txt_message.text="Failed";    
            Debug.Log(www.downloadHandler.text);  
            Debug.Log(www.responseCode);  
        }
        www.downloadHandler.Dispose();
        www.Dispose();
    }



        /// <summary>
        /// Each keyword is checked on its own with Contains, so one command string can trigger
        /// several actions in the order skiptutorial, mute, restoreaudio; e.g. "mute restoreaudio"
        /// mutes and then unmutes, leaving audio on.
        /// </summary>
        void handle_teachercommand(string str)
        {
            if(str.Contains("skiptutorial"))
            {
                skiptutorial();
            }
            if(str.Contains("mute"))
            {
                mute();
            }
            if(str.Contains("restoreaudio"))
            {
                unmute();
            }
        }

        /// <summary>
        /// Marks tutorial and intro as done on main, runs the start point's trigger init, hides the
        /// intro hand and the message, and shows GOjs and GOjump.
        /// </summary>
        void skiptutorial()
        {
                main.tutorial=false;
                main.introcompleted=true;
                main.gamestartpoint.init_TriggerEnter();
                main.gamestartpoint.intro.hand_right.SetActive(false);
                main.ui_message.SetActive(false);
                main.playercontroller.GOjs.SetActive(true);
                main.playercontroller.GOjump.SetActive(true);
        }

        void mute()
        {
            // The current music volume is remembered before fading to 0 so unmute can fade back to
            // it; the effect, voice, woohoo and woo flags are then switched off and saved.
            main.musicvolumemem=main.musicvolume;
            main.Audio.StartCoroutine(main.Audio.StartFade(main.Audio.bgmusic,1f,0f,false));
            main.do_effects=main.Audio.effectstoggle.isOn=false;
            main.do_voice=main.Audio.voicetoggle.isOn=false;
            main.do_woohoo=false;
            main.do_woo=false;
            main.SavePlayer();
        }

        void unmute()
        {            
            // Fades bgmusic back to musicvolumemem, the volume stored by the last mute, and turns
            // the same flags back on before saving.
            main.Audio.StartCoroutine(main.Audio.StartFade(main.Audio.bgmusic,1f,main.musicvolumemem,false));
            main.do_effects=main.Audio.effectstoggle.isOn=true;
            main.do_voice=main.Audio.voicetoggle.isOn=true;
            main.do_woohoo=true;
            main.do_woo=true;   
            main.SavePlayer(); 
        }
}
