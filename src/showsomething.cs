/*
 * Activates the content object when the player controller's player object enters this trigger.
 * Other colliders are ignored, and the content is not deactivated here.
 */
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Plugins.Options;

public class showsomething : MonoBehaviour
{
    public main main;
    public playercontroller playercontroller;
    public GameObject content;
    public void OnTriggerEnter (Collider other)
    {
        if (other.gameObject == playercontroller.player) {   
            enter ();
        }
    }
    public void OnTriggerExit (Collider other)
    {
        if ( other.gameObject == playercontroller.player)
        {
            exit ();
        }
    }
    public void enter ()
    {
        content.SetActive (true);
    }
    public void exit ( )
    {
    }
}
