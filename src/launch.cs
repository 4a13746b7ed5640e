/*
 * Turns the player toward this pad when it is clicked, then walks them onto it. When the player
 * enters its trigger, it throws them in one jump arc to endspot. Control passes from OnMouseUp to
 * moveto, then from OnTriggerEnter to dolaunch and fj. The walk tween is kept in walk so the
 * launch can stop it. UI controls stay hidden and the player stays busy from the walk until fj
 * restores both.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

public class launch : MonoBehaviour, IPointerUpHandler, IPointerDownHandler
{
    public main main;
    public playercontroller playercontroller;
    public float force;
    public float time;
    public GameObject endspot;
    public GameObject[] hidethis;
    public GameObject[] showthis;
    Sequence walk;

    public void OnPointerUp(PointerEventData pointerEventData)
    {

    }

    public void OnPointerDown(PointerEventData pointerEventData)
    {

    }

    void OnMouseUp()
    {
        // The turn is given 0.1 seconds and the sequence waits 0.15, so the walk starts only after
        // the rotation has had time to finish.
        Sequence s = DOTween.Sequence();
        s.AppendCallback(() => {
            playercontroller.rotateto(transform, .1f, false, "walk", "idle", "-");
        });
        s.AppendInterval(.15f);
        s.OnComplete(() => {
            moveto();
        });
    }

    void moveto()
    {
        main.ToggleVisible(main.ui_controls, false);
        
        Sequence s = walk = DOTween.Sequence();
        s.PrependCallback(() => {
            playercontroller.make_player_x("walk", "LAUNCH");
        });
        // Moves the player to this pad's own position over 2 seconds.
        s.Append(playercontroller.player.transform.DOMove(transform.position, 2f));
        // Busy is set again on every tween update, so other code that clears it mid-walk is
        // overridden until the tween ends or the launch kills it.
        s.OnUpdate(() => {
            playercontroller.setbusy(true, "-");
        });
    }

    void dolaunch()
    {
        // A walk still on its way would keep moving the player during the jump.
        walk.Kill();
        foreach (GameObject item in hidethis)
        {
            item.SetActive(false);
        }
        foreach (GameObject item in showthis)
        {
            item.SetActive(true);
        }
        main.Audio.play_effect(main.Audio.games_boing);

        Sequence jumpSequence = DOTween.Sequence();
        jumpSequence.AppendCallback(() => {
            playercontroller.make_player_x("fly", "LAUNCH");
        });
        // One jump of height force lasting time seconds; busy is set again on each update so code
        // clearing it cannot end the flight early.
        jumpSequence.Append(playercontroller.player.transform.DOJump(endspot.transform.position, force, 1, time));
        jumpSequence.OnUpdate(() => {
            playercontroller.setbusy(true, "LAUNCH jumpto onupdate");
        });
        jumpSequence.OnComplete(() =>
        {
            fj();
        });
    }

    void fj()
    {
        playercontroller.make_player_x("idle", "LAUNCH");
        main.ToggleVisible(main.ui_controls, true);
        playercontroller.setbusy(false, "-");
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject == playercontroller.player){
            playercontroller.shownavigator = false;
            // Releasing the joystick and hiding the controls before the jump stops held input from
            // steering the player while in the air.
            playercontroller.LeftJoystick.forcemouseup();
            main.ToggleVisible(main.ui_controls, false);
            dolaunch();
        }
    }
}
