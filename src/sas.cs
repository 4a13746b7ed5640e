/*
 * Provides shortcuts for moving through the game. While the object is active, Update polls the
 * keyboard each frame. Digits 0 to 6 teleport the player to scene markers, the left arrow spins
 * the level, and the down and right arrows play the voice sequence. Buttons call the same public
 * methods, and showbar1 also takes main out of its tutorial state.
 */
using UnityEngine;

public class sas : MonoBehaviour
{
    public main main;

    public GameObject bar1;
    public GameObject bar2;

    // Start is called before the first frame update
    void Start()
    {
        bar1.SetActive(false);
        bar2.SetActive(false);
    }

    

    // Update is called once per frame
    void Update()
    {
        keypresses();
    }

    public void togglesas(){
        // Deactivating the object also stops Update, so the key shortcuts work only while the
        // panel is shown.
        gameObject.SetActive(!gameObject.activeInHierarchy);
    }

    Vector3 tppos(int i){
        // Find only sees active objects. If no marker named tp plus the number exists, Find
        // returns null and the transform access throws.
        return GameObject.Find("tp" + i.ToString()).transform.position;
    }

    public void instanttp(int nr){
        main.playercontroller.player.transform.position =  tppos(nr);
    }

    public void showbar1(){
        bar1.SetActive(!bar1.activeInHierarchy);
        // Only the bar's visibility toggles. The tutorial and intro flags, music silencing and
        // control activation run on every call, whether the bar opens or closes.
        main.tutorial = false;
        main.introcompleted = true;
        main.doprogressive_dynamic = main.doprogressive = false;
        main.Audio.silence_exercise(true);
        main.gamestartpoint.init_TriggerEnter();
        main.gamestartpoint.intro.hand_right.SetActive(false);
        main.ui_message.SetActive(false);
        main.playercontroller.GOjs.SetActive(true);
        main.playercontroller.GOjump.SetActive(true);
    }
    public void showbar2(){
        bar2.SetActive(!bar2.activeInHierarchy);
    }

    public void spin(){
        main.spinlevel();
    }
    public void playeword(int i){
        main.sayword(i);
    }

    void keypresses(){
        if(Input.GetKeyDown(KeyCode.Alpha0)){
            instanttp(0);
        }
        if(Input.GetKeyDown(KeyCode.Alpha1)){
            instanttp(1);
        }
        if(Input.GetKeyDown(KeyCode.Alpha2)){
            instanttp(2);
        }
        if(Input.GetKeyDown(KeyCode.Alpha3)){
            instanttp(3);
        }
        if(Input.GetKeyDown(KeyCode.Alpha4)){
            instanttp(4);
        }
        if(Input.GetKeyDown(KeyCode.Alpha5)){
            instanttp(5);
        }
        if(Input.GetKeyDown(KeyCode.Alpha6)){
            instanttp(6);
        }
        if(Input.GetKeyDown(KeyCode.LeftArrow)){
            main.spinlevel();
        }
        if(Input.GetKeyDown(KeyCode.DownArrow)){
            main.Audio.Voices.play_sequence(main.Audio.Voices.V);
        }
        if(Input.GetKeyDown(KeyCode.RightArrow)){
            // All twenty spin and voice rounds run within a single frame.
            for(int i = 0; i < 20; i ++){
                main.spinlevel();
                main.Audio.Voices.play_sequence(main.Audio.Voices.V);
            }
        }
    }
}
