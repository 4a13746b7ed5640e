/*
 * Catches the player falling into this trigger, moves them back to the section's start point, and
 * calls restart on the ingame section.
 */
using UnityEngine;

public class falloff : MonoBehaviour
{
    public playgame playgame;
    public ingame ingame;

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject == playgame.playercontroller.player)
        {
            playgame.playercontroller.player.transform.position = ingame.startpoint.transform.position;
            ingame.restart();
        }
    }
}
