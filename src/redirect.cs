/*
 * A trigger zone that acts when the player controller's player object enters it, running optional
 * actions chosen by inspector flags. The actions are re-initialising the controller, forcing the
 * idle animation, showing a message, storing a save point and location on main, and aiming the
 * navigator at a target. The flags are checked in that fixed order, so a zone with several flags
 * set runs all of them in one pass.
 */
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Plugins.Options;

public class redirect : MonoBehaviour
{
    public main main;
    public playercontroller playercontroller;
    public GameObject navigatoraim;
    public string messagetext;
    public bool savelocation;
    public bool dosavepoint;
    public int savepoint;
    public bool do_navigatoraim;
    public bool do_messagetext;
    public bool resetidle;
    public bool re_init;
    void Start ()
    {

    }

	void Update ()
    {

    }

    void OnTriggerEnter (Collider other)
    {
        if (other.gameObject == playercontroller.player) {   
            dotrigger ();
        }
    }

    void dotrigger()
    {

        if ( re_init)
        {
            playercontroller.init ();
        }
        if ( resetidle)
        {
            playercontroller.make_player_x ("idle","redirect");
        }
        if ( do_messagetext)
        {
            if ( messagetext != "")
            {
                main.ToggleVisible (main.ui_message, true);
                main.ui_message_settext (messagetext);
                // A DOTween callback hides the message after five seconds. If the player enters
                // again within that time, the new text still disappears when the earlier timer
                // fires.
                DOTween.Sequence().AppendInterval (5f).AppendCallback (()=>{
                    main.ToggleVisible (main.ui_message, false);
                });
            }
        }
        if ( savelocation)
        {
            if ( dosavepoint)
            {
                main.savepoint = savepoint;
            }
            main.savelocation (transform.position);
        }
        if ( do_navigatoraim)
        {
            playercontroller.shownavigator = true;
            playercontroller.navigatoraim = navigatoraim;

        }
    }
    void rotatecam(Transform targ){
        Quaternion current_rotation = playercontroller.player.transform.rotation;
        Quaternion target_rotation = playercontroller.calcrotateto(targ);
        Quaternion diff = current_rotation * Quaternion.Inverse(target_rotation);
        Vector3 camTargetPos = Quaternion.AngleAxis (-diff.eulerAngles.y, Vector3.up) * Camera.main.transform.localPosition;
        DOTween.Sequence().Append(Camera.main.transform.DOLocalMove (camTargetPos, 1));
    }
}
