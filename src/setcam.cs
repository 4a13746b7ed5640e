/*
 * Drives the camera into a section. createtween builds a paused sequence that moves the main
 * camera locally and tweens the controller's two orbit angles over the same time, keeping the
 * player busy until it completes. camtogame builds and plays that sequence, unless
 * shortcuttodefault sends the controller straight to init.
 */
using DG.Tweening;
using UnityEngine;

public class setcam : MonoBehaviour
{
    public playgame playgame;
    public Vector3 campos;
    public bool shortcuttodefault;

    public bool doexit;

    public float time = 1;
    public float COFAngleY = 40;
    public float COFAngleX;

    public Sequence S;

    public void createtween(Vector3 c, float t, float CY, float CX)
    {
        // Each call replaces S, so Srestart, Spause and Srewind act only on the most recent
        // sequence.
        S = DOTween.Sequence();
        S.Pause();
        S.Append(Camera.main.transform.DOLocalMove(c, t, false))
            .Join(DOTween.To(() => playgame.playercontroller.COFAngleX, x => playgame.playercontroller.COFAngleX = x, CX, t))
            .Join(DOTween.To(() => playgame.playercontroller.COFAngleY, x => playgame.playercontroller.COFAngleY = x, CY, t))
        .OnUpdate(() =>
        {
            playgame.playercontroller.setbusy(true, "******** setcam ********");
        })
        .OnComplete(() =>
        {
            playgame.playercontroller.setbusy(false, "******** setcam ********");
        });
    }




    public void camtodefault()
    {
        playgame.playercontroller.init();
    }

    public void camtogame(string origin = "aaa")
    {
        // With the shortcut set, no tween is built and circlecam is left unchanged.
        if (shortcuttodefault)
        {
            playgame.playercontroller.init();
            return;
        }

        playgame.playercontroller.circlecam = false;
        createtween(campos, time, COFAngleY, COFAngleX);

        S.Play();
    }

    public void Srestart()
    {
        S.Restart(true);
    }
    public void Spause()
    {
        S.Pause();
    }
    public void Srewind()
    {
        S.Rewind(true);
    }
}
