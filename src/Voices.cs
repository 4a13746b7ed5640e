/*
 * Picks one of the VOICE_X voice sets from main's voices flags, flattens its five AudioSource
 * lists into L, and plays clips looked up in L by GameObject name. Callers build a sequence with
 * init_voice_sequence and then add_voice_sequence, or play a single word with play_word;
 * play_sequence staggers clips so that each starts before the previous one ends.
 */
using System.Collections.Generic;
using UnityEngine;

public class VOICE_X:MonoBehaviour{
    public List<AudioSource> L_P;
    public List<AudioSource> L_V;
    public List<AudioSource> L_T;
    public List<AudioSource> L_A;
    public List<AudioSource> L_O;
}

public class Voices : MonoBehaviour
{
    public main main;
    public Audio Audio;
    private int k;
    public GameObject voicetypes;
    public GameObject radiobutton_female;
    public GameObject radiobutton_male;

    public AudioSource[]V;
    public AudioSource[]W;

public VOICE_X[]VOICE_X;

    private int voicecount;
    public List<AudioSource>L;
    public int choice;

    void Start()
    {
        // Radio buttons mirror voices[0] and voices[1]; setvoice runs after choosevoice because
        // choosevoice rebuilds L only when choice changes.
        if(Audio.main.voices[0]==true)
        {
            radiobutton_female.SetActive(true);
        }
        else
        {
            radiobutton_female.SetActive(false);
        }

        if(Audio.main.voices[1]==true)
        {
            radiobutton_male.SetActive(true);
        }
        else
        {
            radiobutton_male.SetActive(false);
        }
        choosevoice();
        setvoice();
    }

void setvoice()
{
    L=new List<AudioSource>();
    L.AddRange(VOICE_X[choice].L_P);
    L.AddRange(VOICE_X[choice].L_V);
    L.AddRange(VOICE_X[choice].L_T);
    L.AddRange(VOICE_X[choice].L_A);
    L.AddRange(VOICE_X[choice].L_O);
}

void choosevoice()
{
        int gender;
        // Flag 0 alone gives set 0, both flags give a 50/50 random pick, and flag 0 off gives set
        // 1 whatever flag 1 says.
        if(Audio.main.voices[0]==true)
        {
            gender=0;
            if(Audio.main.voices[1]==true)
            {
                float rn=UnityEngine.Random.value;
                if(rn<0.5f){gender=0;}else{gender=1;}
            }
        }
        else
        {
            gender=1;
        }
        if(choice!=gender)
        {
            choice=gender;
            setvoice();
        }
}

    public void init_voice_sequence(int nr)
    {
        choosevoice();
        V=new AudioSource[nr];
        voicecount=0;
    }

    public void add_voice_sequence(string str)
    {
        // Every source with a matching name is appended, so V, sized nr, must have room for all
        // matches across calls.
        for(int i=0;i<L.Count;i++)
        {
            if(L[i].name==str)
            {
                V[voicecount]=L[i];
                voicecount+=1;
            }
        }
    }

    public void init_word()
    {
        W=new AudioSource[1];
    }

    public void add_word(string str)
    {
        for(int i=0;i<L.Count;i++)
        {
            if(L[i].name==str)
            {
                W[0]=L[i];
                break;
            }
        }
    }
    public void play_word(string str)
    {
        init_word();
        add_word(str);
        play_sequence(W);
    }
    public void play_wordV(int nr)
    {
        try
        {
        V[nr].Play();
        }
        catch{Debug.Log("fail play_wordV nr "+nr);}
    }



    /// <summary>
    /// Only toggles the flag and saves; the voice set changes at the next init_voice_sequence.
    /// </summary>
    public void setfemale()
    {
        Audio.main.voices[0]=!Audio.main.voices[0];        
        radiobutton_female.SetActive(Audio.main.voices[0]);
        Audio.main.SavePlayer();
    }
    public void setmale()
    {
        Audio.main.voices[1]=!Audio.main.voices[1];
        radiobutton_male.SetActive(Audio.main.voices[1]);
        Audio.main.SavePlayer();
    }

    public void play_sequence(AudioSource[]A)
    {
        // Each clip starts after 70% of the previous clip's length, e.g. clips of 2 s and 1 s
        // start at 0 and 1.4 s, and a third starts at 2.1 s. A failing entry is logged and adds no
        // delay.
        float WAIT=0;
        for (k = 0; k < A.Length; k += 1)
        {
            try
            {
            A[k].PlayDelayed(WAIT);
            WAIT += A[k].clip.length*0.7f;
            }catch{Debug.Log("fail play_sequence k "+k);}
        }

    }

}
