/*
 * Sets the shared ingame flag inexitarea to true while the player is inside this trigger, and back
 * to false as soon as the player leaves it.
 */
using UnityEngine;

public class exitarea : MonoBehaviour
{
    public playgame playgame;

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject == playgame.playercontroller.player)
        {
            playgame.ingame.inexitarea = true;
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject == playgame.playercontroller.player)
        {
            playgame.ingame.inexitarea = false;
        }
    }
}
