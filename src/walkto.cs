/*
 * Hides a clickable marker and walks the player to destination over 1 s. Mouse down on the
 * marker's collider starts the walk; the player touching the marker just hides it. Busy is set on
 * every update and cleared on completion, with walk and idle animations around the move.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class walkto : MonoBehaviour, IPointerClickHandler
{
    public main main;
    public GameObject destination;
    public void OnPointerClick(PointerEventData pointerEventData)
    {
        print("OnPointerClick");
    }

    private void OnMouseDown()
    {
        print("onmousedown");
        clicked();
    }

    public void clicked()
    {
        DOTween.Sequence()
            .OnStart(() =>
            {
                main.playercontroller.fadeoutlookaround(1f,true);
            })
            .AppendCallback(() =>
            {
                main.playercontroller.make_player_x("walk","spot_handler");
            })
            .Append(main.playercontroller.player.transform.DOMove(destination.transform.position, 1f, false))
            .OnUpdate(() =>
            {
                main.playercontroller.setbusy(true);
            })
            .OnComplete(() =>
            {
                main.playercontroller.setbusy(false);
            })
            .AppendCallback(() =>
            {
                // Appended after the move, so idle starts when the 1 s walk ends.
                main.playercontroller.make_player_x("idle","spot_handler");
            });
             // Runs as soon as the sequence is built, so the marker disappears when the walk
             // starts; the tween keeps playing on its own.
             transform.gameObject.SetActive(false);
    }

    public void OnCollisionEnter(Collision other)
    {
        print("other = " + other);
        // A collision with the player also hides the marker.
        if (other.gameObject == main.playercontroller.player)
        {
            transform.gameObject.SetActive(false);
        }
    }
}
