/*
 * Launches the player into the river on trigger entry: controls hide during a jump tween to the
 * start point, and arrival switches them to swimming.
 */
using UnityEngine;
using DG.Tweening;

public class swimto : MonoBehaviour
{
    public playgame playgame;
    public GameObject startpoint;
    public ingame_river ingame_river;

    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject == playgame.playercontroller.player)
        {
            playgame.playercontroller.LeftJoystick.forcemouseup();
            playgame.playercontroller.main.ui_controls.SetActive(false);
            playgame.playercontroller.make_player_x("fly", "swimto");
            // Height 111, one jump, 2 seconds; arrived runs on completion.
            DOTween.Sequence().Append(playgame.playercontroller.player.transform.DOJump(startpoint.transform.position, 111, 1, 2)).OnComplete(() => arrived());
            ingame_river.showhide1(true);
        }
    }

    void arrived()
    {
        playgame.playercontroller.main.ui_controls.SetActive(true);
        ingame_river.setweightless();
        ingame_river.accelerate_river.doupdate = true;
        // Walk and idle both become swim before the walk value is applied.
        playgame.playercontroller.ingame_walk = "swim";
        playgame.playercontroller.ingame_idle = "swim";
        playgame.playercontroller.make_player_x(playgame.playercontroller.ingame_walk, "swimto");
    }
}
