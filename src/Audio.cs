/*
 * Handles the settings panel and all sound playback. The toggles and the volume slider write their
 * state into flags on main and save the player after each change. Background music and effects are
 * faded by the StartFade coroutine, which steps the volume once per frame and keeps the slider in
 * step. silence_exercise fades the music out and stores the earlier volume on main, so a later
 * call can fade it back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Audio : MonoBehaviour
{
    public main main;
    public Voices Voices;
    public GameObject settings;

    public Toggle effectstoggle;
    public Toggle silenttoggle;
    public Toggle voicetoggle;

    public Slider volumeSlider;

    public float defaultvolume;
    public float musicvolume;
    int k;

    // Start is called before the first frame update
    void Start(){
       
        //add onclicklisteners
        effectstoggle.isOn = main.do_effects;
        // The toggles are set from the saved flags before the listeners are added, so this first
        // assignment does not run the handlers or save again.
        silenttoggle.isOn = main.do_silent;
        voicetoggle.isOn = main.do_voice;
        effectstoggle.onValueChanged.AddListener(delegate { toggle_effects(); });
        silenttoggle.onValueChanged.AddListener(delegate { toggle_silent(); });
        voicetoggle.onValueChanged.AddListener(delegate { toggle_voice(); });
        volumeSlider.onValueChanged.AddListener(delegate { slide_volume(); });
    }

    public AudioSource bgmusic;

    public AudioSource walk;
    public AudioSource chimes;
    public AudioSource woohoo;
    public AudioSource woo;
    public AudioSource woosh;
    public AudioSource fly;
    public AudioSource fall;
    public AudioSource cheer;
    public AudioSource error;
    public AudioSource beep_spin;
    public AudioSource beep_info;
    public AudioSource beep_click;
    public AudioSource games_boing;

    public AudioSource ski;




    public AudioSource [] V;
    public AudioSource [] W;

    //fadeins

    public System.Collections.IEnumerator co;
    /// <summary>
    /// co comes from start_background_music, so interrupt_bg_fadein can stop that fade. coU comes
    /// from slide_volume.
    /// </summary>
    public System.Collections.IEnumerator coU;

  

    public void start_background_music()
    {
        co = StartFade(bgmusic, 2f, musicvolume);
        StartCoroutine(co);
    }

    public void toggle_effects()
    {
        main.do_effects = effectstoggle.isOn;
        main.SavePlayer();
    }

     public void toggle_silent()
    {
        main.do_silent = silenttoggle.isOn;

        // Music only fades while the player is docked to a test. It is silenced only if the slider
        // is above zero and restored only if the slider sits at zero.
        if (volumeSlider.value > 0 && main.playercontroller.docked_to_test && main.do_silent == true)
        {
            silence_exercise(true);
        }

        if (volumeSlider.value == 0 && main.playercontroller.docked_to_test && main.do_silent == false)
        {
            silence_exercise(false);
        }
        main.SavePlayer();

    }
     public void toggle_voice()
    {
        
        main.do_voice = voicetoggle.isOn;
        Voices.voicetypes.SetActive(main.do_voice);
        main.SavePlayer();
    }

    public void slide_volume()
    {
        main.musicvolume = volumeSlider.value;
        // This is a 0.1 s fade, not a direct assignment. StartFade updates the slider without
        // notifying it, so its own fade does not run this handler again.
        coU = StartFade(bgmusic, 0.1f, volumeSlider.value);
        StartCoroutine(coU);
        main.SavePlayer();
    }

       public void volume_up()
    {
        interrupt_bg_fadein();
        // The volume moves in steps of 0.1, clamped to the range 0 to 1, so 0.95 becomes 1.0.
        // Assigning a changed slider value then raises onValueChanged, which runs slide_volume and
        // saves the new volume.
        bgmusic.volume = Mathf.Clamp(bgmusic.volume + 0.1f, 0.0f, 1.0f);
        volumeSlider.value = bgmusic.volume;
    }
     public void volume_down()
    {
        interrupt_bg_fadein();
        bgmusic.volume = Mathf.Clamp(bgmusic.volume - 0.1f, 0.0f, 1.0f);;
        volumeSlider.value = bgmusic.volume;
    }
    // Update is called once per frame
    void Update()
    {
       


    }
    public void interrupt_bg_fadein()
    {
        // This stops the start_background_music fade, so the fade cannot overwrite a manual step
        // on the next frame.
        StopCoroutine(co);
    }

    public System.Collections.IEnumerator StartFade(AudioSource audioSource, float duration, float targetVolume, bool pauseoncomplete = false)
{
        float currentTime = 0;
        float start = audioSource.volume;

        while (currentTime < duration)
        {
            currentTime += Time.deltaTime;
            // Lerp clamps its fraction to 1, so the frame that passes the duration lands exactly
            // on the target. For example, fading from 0 toward 0.5 over 2 s gives 0.25 after 1 s.
            audioSource.volume = Mathf.Lerp(start, targetVolume, currentTime / duration);

            //update slider
            if (audioSource == bgmusic)
            {
                // SetValueWithoutNotify moves the slider without invoking slide_volume, which
                // would otherwise start another fade.
                volumeSlider.SetValueWithoutNotify(audioSource.volume);
            }
            
           

            // This runs only on the final frame and only when pauseoncomplete is set. Any source
            // other than the music is paused at its target volume.
            if (currentTime >= duration & pauseoncomplete == true)
            {
                if (audioSource == bgmusic)
                {
                    StopCoroutine(co);
                    StopCoroutine(coU);
                }
                else
                {
                    audioSource.Pause();
                }
            }
            yield return null;
        }
       
}

 public void pause_effect(AudioSource audioSource)
    {
        // Effects play only while sound effects are enabled, but pause whatever the setting, so an
        // effect that was playing when they were switched off still stops.
        audioSource.Pause();
    }



public void fadein_effect(AudioSource audioSource, float time, float value)
    {
        //sound effects should not destroy themselves anymore, they should call a fadeout/fadein and eventually pause.
        
        StartCoroutine(StartFade(audioSource, time, value));
    }

    public void play_effect(AudioSource audioSource)
    {
        if (main.do_effects == true)
        {
            audioSource.Play();
        }
        
        
    }


    public void silence_exercise(bool b){
                if (b == true)
                {
                    if (main.musicvolume > 0)
                    {
                        // The volume is stored only when it is above zero, so a restore returns to
                        // the last audible level rather than to silence.
                        main.musicvolumemem = main.musicvolume;
                        StartCoroutine(StartFade(bgmusic, 1f, 0));
                    }
                    else{
                        StartCoroutine(StartFade(bgmusic, 1f, 0));
                    }
                }
                else
                {
                   StartCoroutine(StartFade(bgmusic, 1f, main.musicvolumemem,false));
                }
            }
}
