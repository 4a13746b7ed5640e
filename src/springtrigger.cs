/*
 * A trigger pad under a jumpback parent. When the player's object enters, it releases the left
 * joystick, hides the on-screen controls, calls jumpback.next and turns the navigator off.
 * Releasing a mouse click on the pad instead starts the walk animation and tweens the player onto
 * the pad's position over two seconds.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using DG.Tweening.Plugins.Options;

public class springtrigger : MonoBehaviour, IPointerUpHandler, IPointerDownHandler
{
    public main main;
    public playercontroller playercontroller;
    public jumpback jumpback;
    Sequence TWS_moveto;
    void Start ()
    {
        // jumpback is taken from the parent at Start, replacing any inspector value.
        jumpback = transform.parent.GetComponent<jumpback> ();
	}

    void OnTriggerEnter (Collider other)
    {

        if (other.gameObject == playercontroller.player) {   
            playercontroller.LeftJoystick.forcemouseup ();
            main.ui_controls.SetActive (false);
            triggerjump ();
        }
    }
    public void OnPointerUp (PointerEventData pointerEventData)
    {
    }

    public void OnPointerDown (PointerEventData pointerEventData)
    {
    }

    void OnMouseUp()
    {
        triggerclick ();
    }
    void triggerclick()
    {
        playercontroller.make_player_x ("walk","springtrigger");
        TWS_moveto = DOTween.Sequence ().PrependCallback (()=>{
            playercontroller.rotateto (transform,2f, true);
        });
        TWS_moveto.Append (playercontroller.player.transform.DOMove (transform.position, 2f));
    }

    void triggerjump()
    {
        jumpback.next ();
        playercontroller.shownavigator = false;
    }
}
