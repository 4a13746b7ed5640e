/*
 * Plays the games_boing sound effect each time the player enters this trigger.
 */
using UnityEngine;

public class makesound : MonoBehaviour
{
    public playgame playgame;




    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject == playgame.playercontroller.player)
        {
            playgame.playercontroller.main.Audio.play_effect(playgame.playercontroller.main.Audio.games_boing);
        }
    }
}
