/*
 * Teleports the player to the object named "tp" plus nr, then re-inits its controller.
 */
using UnityEngine;

public class quickjump : MonoBehaviour
{
    public main main;
    public void jump (int nr)
    {
        main.playercontroller.player.transform.position = GameObject.Find ("tp" + nr.ToString ()).transform.position;
        main.playercontroller.init ();
    }
}
