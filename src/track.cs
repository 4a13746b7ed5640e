/*
 * Holds shared state and reset actions for a track where the player gets launched: a hit flag,
 * joystick freezing and rotation constraints, which restart returns to defaults.
 */
using UnityEngine;
using DG.Tweening;

public class track : MonoBehaviour
{
    public playgame playgame;
    public ingame ingame;
    /// <summary>
    /// Guards against repeat launches until restart clears it.
    /// </summary>
    public bool hit;
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void restart(){
        freezeJS(false);
        playgame.playercontroller.player.transform.position = ingame.startpoint.transform.position;
        hit = false;
        playerrestraints_default();
        playgame.playercontroller.make_player_x("idle", "track");
        // Re-enables the finish object hidden at launch.
        ingame.playgame.finishplaygame.transform.gameObject.SetActive(true);
    }

    public void freezeJS(bool b)
    {
        playgame.playercontroller.freezejoystick = b;
    }

    public void playerrestraints_none()
    {
        playgame.playercontroller.player.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
    }

    public void playerrestraints_default(){
        // Zeroing rotation before freezing avoids locking in the tilt left by unconstrained
        // flight.
        playgame.playercontroller.player.transform.rotation = Quaternion.identity;
        playgame.playercontroller.player.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
    }

}
