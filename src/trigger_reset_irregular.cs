/*
 * Restores the exercise camera to default over 0.5 s whenever the player enters.
 */
using UnityEngine;

public class trigger_reset_irregular : MonoBehaviour
{
    public EX_irregular EX_irregular;

    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject == EX_irregular.playercontroller.player)
        {
            enter();
        }
    }

    public void enter()
    {
        EX_irregular.cam.defaultcam(0.5f);
    }
}
