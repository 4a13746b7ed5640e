/*
 * Moves the player along a chain of springs, one jump per next() call, ending on endspot. nr
 * indexes the next target and starts at 1, so the first call jumps to springs[1]. After the last
 * spring the call targets endspot instead, and nr wraps back to 1 for the next run. Only that
 * final jump adds callbacks that restore the idle state and controls; done then reports arrival at
 * the origin and either ends the game or points to the next level.
 */
using UnityEngine;
using DG.Tweening;

/*
    This scrpt takes care of the non-looped jumps between 'from A to B'
*/
public class jumpback : MonoBehaviour
{
    public main main;
    public playercontroller playercontroller;
    public GameObject[] springs;
    public float force;
    public float time;
    public GameObject endspot;
    private int nr;
    // Start is called before the first frame update
    void Start()
    {
        nr = 1;
    }

    public void next() {
        Transform transtarg;
        Vector3 loc;
        playercontroller.make_player_x("fly", "jumpback");
        playercontroller.is_flying = true;
        Sequence T = DOTween.Sequence();
        playercontroller.do_FRcatchuptween(0.25f,0.8f);
        // With three springs, successive calls target springs[1], springs[2], then 1 above
        // endspot.
        if(nr < springs.Length) {
            transtarg = springs[nr].transform;
            loc = transtarg.position;
        } else {
            transtarg = endspot.transform; // end spot
            loc = transtarg.position + new Vector3(0f, 1f, 0f);
            nr = 0;
        }
        // The message is hidden only on the first jump of a run.
        if(nr == 1) {
            main.ToggleVisible(main.ui_message, false);
            T.AppendCallback(() => 
                {
                    playercontroller.make_player_x("fly", "jumpback");
                }
            );
        }
        T.AppendCallback(() => 
            {
                playercontroller.rotateto(transtarg, 2f, true);
            }
        )
        .AppendCallback(()=>
            {
                playercontroller.make_player_x("fly", "jumpback");
            }
        )
        .Append(playercontroller.player.transform.DOJump(loc, force, 1, time));

        // add afterwork when jump right after L5 completion 
        if(nr == 0) {
            // These callbacks run only after the final jump lands, in this order, followed by
            // done.
            T.AppendCallback(() => {
                        playercontroller.make_player_x("idle", "jumpback");
                    })
            .AppendCallback(() => {
                        main.ui_controls.SetActive(true);
            })
            .AppendCallback(() => {
                    playercontroller.is_flying = false;
            })
            .OnComplete(()=> {
                done();  
            })
            ;
        }
        // orbit rotation 
        if(playercontroller.circlecam) {
            // While the circle camera is on, each update of the jump marks the controller busy;
            // done clears this after the final jump.
            T.OnUpdate(() => 
                {
                    playercontroller.setbusy(true, "trampoline BACK onupdate");
                }
            );
        }
        // Advances after the sequence is built, so the end case's 0 becomes 1.
        nr++;
    }

    /// <summary>
    /// Clears busy and calls backatorigin. It then either ends the game or, in progressive mode,
    /// aims the navigator at the trampoline of progress[0] and prompts for the next level.
    /// </summary>
    private void done() {
        print("done");
        playercontroller.setbusy(false,"-");
        main.backatorigin();
        if(main.gamecompleted) {
            main.dogameend();
        } else if (main.doprogressive_dynamic) {
            playercontroller.navigatoraim = main.trampolines[main.progress[0]];
            main.ToggleVisible(main.ui_message, true);
            main.ui_message_settext("go to next level");
        }
    }
}
