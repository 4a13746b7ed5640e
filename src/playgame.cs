/*
 * Holds the references that a game section shares. At Start it rotates its holder to ang and shows
 * it, and it forwards finish to the ingame section.
 */
using UnityEngine;

public class playgame : MonoBehaviour
{
    public finishplaygame finishplaygame;
    public exitarea exitarea;
    public GameObject holder;

    public ingame ingame;
    public GameObject GOingame;

    public bool on;

    public float ang;

    public main main;
    public playercontroller playercontroller;

    private void Awake()
    {
        // When no controller is assigned, both main and playercontroller are taken from the object
        // named PROCESSOR.
        if (playercontroller == null)
        {
            main = GameObject.Find("PROCESSOR").GetComponent<main>();
            playercontroller = GameObject.Find("PROCESSOR").GetComponent<playercontroller>();
        }
    }

    void Start()
    {
        holder.transform.rotation = Quaternion.Euler(0, ang, 0);
        init();
        holder.SetActive(true);
    }

    public void init()
    {
    }

    public void finish()
    {
        ingame.finish();
    }

    public void turnonoff(bool b)
    {
        GOingame.SetActive(b);
    }
}
