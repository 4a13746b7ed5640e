/*
 * A clickable floating answer object that shows txt and sizes its background to the text. It can
 * glide in from an offset, swing and rock, and it reports a click to main.processchoice. After a
 * correct click, the player landing on it plays chimes once. If magnet is set, the player is then
 * pinned to it each frame at the offset taken on first contact. A wrong pick plays an error sound
 * once. Start runs init, and Update applies the movement every frame, scaling to the text once on
 * the first frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using TMPro;
using UnityEngine.EventSystems;

public class luchtbed_script : MonoBehaviour, IPointerClickHandler
{
    public GameObject BGobject;
    public Color textcolor = new Color32(0,0,255,255);
    public Color textcolorb =new Color32(0, 0, 0, 255);
    public Color textcolorw = new Color32(255, 255, 255, 255);
    public float BGobject_ransale;
    public TextMeshPro _tekst;
    public bool clickable;
    public bool clicked;
    public bool correctpick;
    public string txt;
    public float sizex;
    public float sizey;
    public float sizexori;
    public float sizeyori;
    public int mm;
    public int row;
    public int correctone;
    public GameObject cubeee;
    public main main;
    private Vector3 POS;
    private Vector3 ROT;
    public float inUP;
    public float inRIGHT;
    public float inFW;
    public bool moveintoposition;
    public float moveintime_min;
    public float moveintime_max;
    public bool dowave;
    public bool doswing;
    public float swingX;
    public float swingY;
    public float swingZ;
    public float ranrotation;
    public bool extrascript;
    public int extrascripttype;
    public GameObject[] extras;
    public bool magnet;
    public bool scaletotext;
    public float maxscale;
    float t;
    float tt;
    float t_offset;
    float driftup;
    bool once;
    public bool has_player;
    public Vector3 off;
    bool chimesplayed;
    bool errorplayed;
    public float resize=1f;
    float waveup= 2f, moveupspeed=1f, waveupspeed= 1f;

    void OnMouseDown()
    {
        main.playercontroller.swipeblock = false;
    }

    void OnMouseUp()
    {
        // Press clears swipeblock and release clicks only if it is still clear, so anything
        // setting it between the two cancels the click.
        if (!main.playercontroller.swipeblock)
        {
            click();
        }
    }

    public void OnPointerClick(PointerEventData pointerEventData)
    {
        
    }

    void click()
    {
        if (clickable)
        {

            if (row > 0)
            {
                // Turns off magnet on the previous row's correct object so the player is no longer
                // pinned there; row 0 has no earlier row.
                main.OBJ_correct[row - 1].GetComponent<luchtbed_script>().magnet = false; ;
            }

            main.processchoice(correctpick, transform.position, mm, row, gameObject, BGobject, _tekst,this);
            clicked = true;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        init();
    }

    void init()
    {
        _tekst.SetText(txt, true);

        sizexori = _tekst.textBounds.size.x;
        sizeyori = _tekst.textBounds.size.y;
        // Rounded to whole units, so a bound of 3.6 becomes 4.
        sizexori = Mathf.Round(sizexori);
        sizeyori = Mathf.Round(sizeyori);

        _tekst.color = textcolor;

        transform.localScale = new Vector3(resize, resize, resize);

        if (ranrotation != 0f)
        {
            // Random yaw in [-ranrotation, ranrotation] degrees; ROT is taken after it, so the
            // rocking below centres on this randomized heading.
            this.transform.rotation = Quaternion.Euler(0, UnityEngine.Random.Range(-ranrotation, ranrotation), 0);
        }

        ROT = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, transform.eulerAngles.z);
        main = GameObject.Find("PROCESSOR").GetComponent<main>();
        POS = transform.localPosition;
        // A random phase of 0 to 5 seconds keeps objects using the same sine and cosine from
        // moving in step.
        t_offset = UnityEngine.Random.Range(0, 5f);
        DOTween.Init(false, true, LogBehaviour.Default);
        if (moveintoposition)
        {
            // Each offset tweens to 0 over its own random duration between moveintime_min and
            // moveintime_max. Update applies the shrinking offsets, so the object slides into POS
            // at a different pace on each axis.
            DOTween.To(() => inUP, x => inUP = x, 0, UnityEngine.Random.Range(moveintime_min, moveintime_max));
            DOTween.To(() => inRIGHT, x => inRIGHT = x, 0, UnityEngine.Random.Range(moveintime_min, moveintime_max));
            DOTween.To(() => inFW, x => inFW = x, 0, UnityEngine.Random.Range(moveintime_min, moveintime_max));

            transform.localPosition = POS + new Vector3(inRIGHT, inUP, inFW);
        }
        else
        {
            inUP = 0;
            inRIGHT = 0;
            inFW = 0;
        }

        if (extrascript && extrascripttype == 3)
        {
            transform.GetComponent<swinglines>().end1a = extras[0].transform;
            transform.GetComponent<swinglines>().end1b = extras[1].transform;
            transform.GetComponent<swinglines>().end2a = extras[2].transform;
            transform.GetComponent<swinglines>().end2b = extras[3].transform;
            transform.GetComponent<swinglines>().connectlines();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!once)
        {
            once = true;
            if (scaletotext)
            {
                sizex = _tekst.GetRenderedValues(true).x;
                // Widens the background by (maxscale - 1) per unit of rendered width above 4,
                // clamped to 1..maxscale. With maxscale 1.5, width 4.5 gives 1.25 on x and 1.0625
                // on z. Width 6 gives 2 and 1.7, both clamped to 1.5. Any width up to 4 leaves 1.
                float newscale_x = 1 + ((_tekst.GetRenderedValues(true).x - 4) * (maxscale - 1));
                BGobject.transform.localScale = new Vector3(UnityEngine.Mathf.Clamp(newscale_x, 1, maxscale), BGobject.transform.localScale.y, UnityEngine.Mathf.Clamp(newscale_x * 0.85f, 1, maxscale));
            }
        }

        if (moveintoposition)
        {
            // Position is set here only while an offset is non-zero; the swing below also adds the
            // offsets, so both can run together.
            if (inUP != 0 || inFW != 0 || inRIGHT != 0)
            {
                transform.localPosition = POS + new Vector3(inRIGHT ,inUP , inFW);
            }
        }


        if (doswing)
        {
            // Swing offsets each axis by a sine scaled by swingX/Y/Z, so with moveupspeed 1 the
            // object moves up to swingY either way on y.
            t = Mathf.Sin(Time.time + t_offset) * moveupspeed;
            transform.localPosition = POS + new Vector3(t * swingX, t * swingY, t * swingZ) + new Vector3(inRIGHT, inUP, inFW);
        }
        
        if (dowave)
        {
            tt = Mathf.Cos(Time.time + t_offset) * waveupspeed;
            // Rocks around z by up to waveup, 2 degrees, either side of the starting roll with
            // waveupspeed 1.
            transform.rotation = Quaternion.Euler(ROT.x, ROT.y, ROT.z + tt * waveup);
        }

        if (dowave || doswing)
        {
            if (extrascript && extrascripttype == 3)
            {
                // The lines are reconnected every frame while the object moves so that they follow
                // it.
                transform.GetComponent<swinglines>().connectlines();
            }
        }

        if(magnet && has_player && correctpick)
        {
            // Holds the player at the offset recorded on first contact, so the player rides along
            // with the swing.
            main.playercontroller.player.transform.position = transform.position + off;
        }
    }

    IEnumerator wave(Transform obj, Vector3 height, float speed)
    {
        // Starting at minus one frame makes the first pass compute fraction 0. The loop then
        // yields once per frame until timeElapsed * speed reaches 1, about 1/speed seconds.
        float timeElapsed = -Time.deltaTime;//ensure the loop will execute once
        var fraction = 0f;

        while (fraction < 1)//execute till 1
        {
            timeElapsed += Time.deltaTime;

            //for Linear interpolation
            fraction = timeElapsed * speed;

            yield return null;
        }
    }

    public void settextcolor(Color c)
    {
        _tekst.color = textcolor = c;
    }

    private void OnCollisionEnter(Collision other)
    {
        if (clicked)
        {
            if (other.gameObject == main.playercontroller.player)
            {
                if (correctpick)
                {
                    if (!chimesplayed)
                    {
                        main.Audio.play_effect(main.Audio.chimes);
                        chimesplayed = true;
                    }
                    if (magnet)
                    {
                        has_player = true;
                        // The offset is taken only while it is still the zero vector, so later
                        // landings reuse the first one.
                        if (off.x == 0 && off.y == 0 && off.z == 0)
                        {
                            off = main.playercontroller.player.transform.position - this.transform.position;
                        }
                    }
                }
                else
                {
                    if (!errorplayed)
                    {
                        main.Audio.play_effect(main.Audio.error);
                        errorplayed = true;
                    }
                }
            }
        }
    }

    private void OnCollisionExit(Collision other)
    {
        if (clicked)
        {
            if (other.gameObject == main.playercontroller.player)
            {
                if (correctpick)
                {
                    if (magnet)
                    {
                        has_player = false;
                    }
                }
            }
        }
    }
}
