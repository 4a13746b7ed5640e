/*
 * Runs the end-of-game sequence when the player reaches this trigger. It ends the game, hides the
 * controls and resets the camera. A DOTween sequence then moves the player onto the spring,
 * celebrates, waits three seconds, releases the spring and jumps the player to the first teleport.
 * Once the jump completes, done restores the idle animation, the controls and the circling camera.
 */
using DG.Tweening;
using UnityEngine;

public class finishplaygame : MonoBehaviour
{
    public playgame playgame;
    public spring spring;
    public float up, force, time;

    void Start()
    {
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject == playgame.playercontroller.player)
        {
            playgame.finish();
            playgame.playercontroller.LeftJoystick.forcemouseup();
            playgame.playercontroller.shownavigator = false;

            playgame.main.ui_controls.SetActive(false);
            playgame.main.gamestartpoint.intro.resetcam(3);


            playgame.main.doeffect("fireworks", 10);

            // The first Append takes one second. The callbacks that follow take no time, so the
            // cheer, the dance and the turn toward the camera all fire together right after the
            // move.
            DOTween.Sequence()
                .Append(playgame.playercontroller.player.transform.DOMove(spring.transform.position, 1f, false))
                .AppendCallback(() =>
                {
                    playgame.main.Audio.play_effect(playgame.main.Audio.cheer);
                })
                .AppendCallback(() =>
                {
                    playgame.playercontroller.make_player_x("hiphopdouble", "");//one time continous turning
                })
                .AppendCallback(() =>
                {
                    playgame.playercontroller.rotateto(Camera.main.transform, .5f, false, "walk", "idle", "-");
                })

                .AppendInterval(3)
                .AppendCallback(() =>
                {
                    spring.release(.1f);
                })
                .AppendCallback(() =>
                {
                    playgame.playercontroller.make_player_x("fly", "");
                })
                .AppendCallback(() =>
                {
                    RenderSettings.fog = false;
                })
                .Append(playgame.playercontroller.player.transform.DOJump(
                    playgame.playercontroller.main.teleports[0].transform.position
                    , force, 1, time, false))
                .OnUpdate(() =>
                {
                    // This runs on every update of the sequence, so the player stays busy until
                    // done clears it.
                    playgame.playercontroller.setbusy(true, "********finishplaygame********");
                })
                .OnComplete(() =>
                {
                    done();
                })
                ;
        }
    }
    /// <summary>
    /// Undoes the busy state and the hidden controls set up by the finish sequence.
    /// </summary>
    void done()
    {
        playgame.playercontroller.make_player_x("idle", "done");

        playgame.main.ui_controls.SetActive(true);
        playgame.playercontroller.setbusy(false, "-");

        playgame.playercontroller.circlecam = true;
    }
}
