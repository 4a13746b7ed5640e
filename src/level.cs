/*
 * Marks a level area in the world. Its content and arrow start hidden. When the player enters the
 * trigger, it shows the content if allow_inrange is set and may load game L. When the player
 * leaves, it hides the content, unloads the game and clears spawned objects.
 */
using UnityEngine;

public class level : MonoBehaviour
{
    public int L;
    public main main;
    public GameObject content; 
    public GameObject arrow;
    public GameObject levelStartSpot;
    public GameObject levelEndSpot;
    public spot_handler spot_handler;
    public GameObject spawner;
    public GameObject spawnobject;
    public float maxscale = 1.5f;
    public GameObject trampolineback;
    public Color textcolor;
    public Color textcolornext;
    public bool bevel;
    public Color textcolorb;
    public Color textcolorw;
    public Vector3 camPosLevel1;
    public Vector3 camPosLevel2;
    public Vector3 camPosLevel3;
    public float COFAngleYarea1;
    public float COFAngleYarea2;
    public float COFAngleYarea3;
    public float COF_tilt_sideways;
    public float jumpup;
    public float hor;
    public float ver;
    public float ranhor;
    public float ranver;
    public float ztilt;
    public float ranztilt;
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
    public GameObject[] extras;
    public bool magnet;
    public bool scaletotext;
    public bool allow_inrange;
    public float resize=1f;

    // Start is called before the first frame update
    void Start()
    {
        arrow.SetActive(false);
        content.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject == main.playercontroller.player)
        {
            if (allow_inrange)
            {
                content.SetActive(true);
            }

            // Reads as (dynamic and checkfullycompleted(L,5)) or (not dynamic and
            // checkfullycompleted(L,4)), since && binds tighter than ||. The game loads only when
            // the check for the mode in use passes.
            if (main.doprogressive_dynamic && main.checkfullycompleted(L,5) || !main.doprogressive_dynamic && main.checkfullycompleted(L, 4))
            {
                main.loadgame(L);
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject == main.playercontroller.player)
        {
            if (allow_inrange)
            {
                content.SetActive(false);
            }
            main.unloadgame();
            // Cleans under the spawner of the level at testarea[main.dock], found through main
            // rather than this component's own spawner field.
            main.cleanup(main.testarea[main.dock].GetComponent<level>().spawner.transform);
        }
    }
}
