using UnityEngine;
using DG.Tweening;

/**
 * simple teleporter from held point1 to fixed point2 on collider hit
*/
public class fromheretohere : MonoBehaviour
{
    public GameObject point1;
    public GameObject point2;
    public playercontroller playercontroller;
    /// <summary>
    /// Any other collider entering the trigger is ignored; the move takes one second.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject == playercontroller.player) {
            playercontroller.player.transform.DOMove(point2.transform.position, 1f);
        }
    }
}
