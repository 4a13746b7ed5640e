/*
 * Drives a numbered trampoline pad that carries the player to level nr. Clicking an activated pad,
 * or walking into it, opens it: the pillar and ball slide down and are hidden, and the player
 * walks onto its centre. Walking in also turns the player toward target, compresses the spring and
 * launches a DOJump to target, after which the level's start spot becomes clickable. Each step is
 * chained by DOTween sequences and fixed intervals rather than by flags, so every stage starts a
 * set delay after the previous one. It shares UI visibility with main and the busy flag with
 * playercontroller.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class trampoline : MonoBehaviour, IPointerUpHandler, IPointerDownHandler
{
    public main main;
    public playercontroller playercontroller;
    public GameObject spring;
    public GameObject pillar;
    public GameObject ball;
    public GameObject target;

    public GameObject nr_front;
    public GameObject nr_back;
    public GameObject nr_pillar;
    public GameObject level_front;
    public GameObject level_back;

    public GameObject arrowplacement;
    public GameObject clickplacement;
    
    public float up;
    /// <summary>
    /// Jump power passed to DOJump in launch; time is that jump's duration in seconds.
    /// </summary>
    public float force;
    public float time;
    
    /// <summary>
    /// Gate for both clicking and walking in; while false, OnMouseUp and OnTriggerEnter do nothing.
    /// </summary>
    public bool activated;
    /// <summary>
    /// Set once opening has been requested, so later interactions skip the opening tween and go
    /// straight to moveto.
    /// </summary>
    public bool open;
    public Color32 col;
    public Color32 colpillartext;
    public Color32 colhovertext;

    //bepaalt op welke level je springt
    public int nr;
    
    /// <summary>
    /// Pillar local position captured by mem_pos_pillar for closeup to restore; it stays
    /// Vector3.zero until mem_pos_pillar runs, so that call must come before the first openup.
    /// </summary>
    private Vector3 pos_pillar;

    void Awake()
    {
    }


    // Start is called before the first frame update
    void Start()
    {
        showhide_text(false,"trampoline start");
        setcolors(col);
        
        //nr
        nr_front.transform.GetComponent<TextMeshPro>().SetText((nr+1).ToString());
        nr_back.transform.GetComponent<TextMeshPro>().SetText((nr+1).ToString());
        nr_pillar.transform.GetComponent<TextMeshPro>().SetText((nr+1).ToString());
        nr_pillar.transform.GetComponent<TextMeshPro>().color = colpillartext;
        nr_front.transform.GetComponent<TextMeshPro>().color = colhovertext;
        
        level_front.transform.GetComponent<TextMeshPro>().color = colhovertext;

    }

    // Update is called once per frame
    void Update()
    {
        keypresses();
    }

    //-------------------------------------
    public void OnPointerUp(PointerEventData pointerEventData)
    {
    }

    public void OnPointerDown(PointerEventData pointerEventData)
    {
    }

    private void OnMouseUp()
    {
        if (!activated) return;
        main.ToggleVisible(main.ui_message,false);
        playercontroller.shownavigator = false;  
        if (open)
        {
            moveto();
        }
        else
        {
            // Passing true makes openup chain moveto after its slides, so the first click both
            // opens the pad and walks the player over.
            openup(true, 1f);
            open = true;
        }
    }

    public void mem_pos_pillar()
    {
        pos_pillar = pillar.transform.localPosition;
    }

    public void closeup()
    {
        pillar.transform.gameObject.SetActive(true);
        ball.transform.gameObject.SetActive(true);
        pillar.transform.localPosition = pos_pillar;
        ball.transform.localPosition = new Vector3(0,0,0);
    }

    public void openup(bool automove,float t)
    {
        // Once ho has hidden the ball no new tween is built; closeup reactivates the parts.
        if (!ball.activeInHierarchy) return;
        
        Sequence TWS;
        TWS = DOTween.Sequence();
        // Each slide takes half of t: with t = 1 the pillar sinks to 4 units below the pad in 0.5
        // s, then the ball to 2 units below in another 0.5 s, in world space.
        TWS.Append(pillar.transform.DOMove(transform.position + new Vector3(0,-4f,0),t/2 , false));
        TWS.Append(ball.transform.DOMove(transform.position + new Vector3(0,-2f,0),t/2 , false));
        if (automove)
        {
           // moveto runs only after both slides finish, just before OnComplete hides the parts.
           TWS.AppendCallback(() =>
           {
               moveto();
           });
        }
        TWS.OnComplete(()=>
            {
                ho();
            }
        );

        if (automove)
        {
            main.ToggleVisible(main.globalarrow,false);
            main.ToggleVisible(main.globalclick, false);
        }
    }

    void ho()
    {
         ball.transform.gameObject.SetActive(false);
         pillar.transform.gameObject.SetActive(false);
    }

    public void moveto()
    {
        main.ToggleVisible(main.ui_controls, false);
        // Created paused so it waits for TWS_finalrotate below; otherwise the walk would start
        // before the 0.1 s turn toward the pad.
        var TWS_moveto = DOTween.Sequence();
        TWS_moveto.Pause();
        TWS_moveto.PrependCallback(()=>{
            playercontroller.make_player_x("walk","trampoline");
        });
        TWS_moveto.Append(playercontroller.player.transform.DOMove(transform.position, 2f, false));
        TWS_moveto.OnUpdate(()=>
            {
                // Busy is reasserted on every update of the 2 s walk and cleared once when it
                // completes.
                playercontroller.setbusy(true);
            }
        );
        TWS_moveto.OnComplete(()=>
            {
                playercontroller.setbusy(false);
            }
        );

        Sequence TWS_finalrotate;
        TWS_finalrotate = DOTween.Sequence();
        TWS_finalrotate.AppendCallback(()=> {
            playercontroller.rotateto(transform,0.1f,false,"walk","idle");
        });
        // The 0.15 s wait covers the 0.1 s turn, so the player faces the pad before walking.
        TWS_finalrotate.AppendInterval(0.15f);
        TWS_finalrotate.OnComplete(()=>
            {
                TWS_moveto.Play();
            }
        );
        
    }

    //----------------------------------------
    //gebruiker walkt het event in
    private void OnTriggerEnter(Collider other)
    {
        if (activated)
        {
            if (other.gameObject == playercontroller.player)
            {
                playercontroller.shownavigator = false;
                playercontroller.LeftJoystick.forcemouseup();
                main.ToggleVisible(main.ui_controls,false);
                // Walking in opens the pad if needed, and openup then starts the walk; an open pad
                // starts it here.
                if (!open)
                {
                    open = true;
                    openup(true, 1f);
                }
                else
                {
                    moveto();
                }
                // Runs in both branches, alongside opening and walking, so the turn toward target
                // and its 2 s wait overlap the walk.
                rotateto();
            }
        }
   }
    
    private void rotateto()
    {
        // Turns over 2 s toward target; the matching 2 s interval then hands over to windup.
        playercontroller.rotateto(target.transform, 2f, true,"walk","idle");

        DOTween.Sequence()
            .AppendInterval(2f)
            .AppendCallback(() =>
            {
                windup();
            });
    }

    private void windup()
    {
        // Spring compresses to 1 unit below its parent over 1.5 s; launch snaps it back to local
        // zero as its first step.
        DOTween.Sequence()
            .Append(spring.transform.DOLocalMove(new Vector3(0, -1f, 0), 1.5f, false))
            .OnComplete(() =>
            {
                launch();
            });
    }

    private void launch()
    {
        Sequence TWS;
        TWS = DOTween.Sequence();
        
        //LEVEL
        main.testarea[nr].GetComponent<level>().allow_inrange = true;
        
        //SPOT
        main.testarea[nr].GetComponent<level>().spot_handler.clickable = true;
        main.testarea[nr].GetComponent<level>().spot_handler.showclickable.SetActive(true);
                
        //BOING
        main.Audio.play_effect(main.Audio.games_boing);

        //Door progressive, dynamic: navigator aan bij volgende teleport
        if (main.doprogressive_dynamic)
        {
            // In progressive dynamic mode the next teleport, index nr+1, is set to aim the
            // navigator and show its message, so that index must exist in main.teleports.
            if (main.verbtense_blank(nr))
                {
                    main.teleports[nr+1].GetComponent<redirect>().do_navigatoraim = true;
                    main.teleports[nr+1].GetComponent<redirect>().do_messagetext = true;
                }
        }

        // The landing point is read once, so the player lands here even if target moves during the
        // jump.
        Vector3 mem = new Vector3(0,0,0);
        if (target != null)
        {
            mem = target.transform.position;
            TWS.AppendCallback(()=>{
                spring.transform.localPosition = new Vector3(0,0,0);
            }).AppendCallback(()=>
                {
                    main.ToggleVisible(main.ui_controls,false);
                }).AppendCallback(()=>
                {
                    playercontroller.make_player_x("fly","trampoline");
                }).Append(playercontroller.player.transform.DOJump(mem, force, 1, time, false));
                
            // With circlecam the busy flag is reasserted every frame of the whole sequence;
            // otherwise launch does not set it.
            if (playercontroller.circlecam)
            {
                TWS.OnUpdate(()=>
                    {
                        playercontroller.setbusy(true,"trampoline jumpto onupdate");
                    }
                );
            }
            // Controls return after the jump, then the player turns over 2 s toward the level's
            // start spot.
            TWS.AppendCallback(()=>
                {
                     main.ToggleVisible(main.ui_controls,true);
                }
            ).OnComplete(()=>
                {
                    playercontroller.rotateto(main.testarea[nr].GetComponent<level>().levelStartSpot.transform,2f,true,"walk","idle");
                }
            );
            // These camera tweens start at once, alongside the jump rather than after it.
            playercontroller.fadeoutlookaround(1f);
            playercontroller.tweenanglesto(1f,playercontroller.COFAngleXdefault,playercontroller.COFAngleYdefault,true);
        }

 
      // Runs even when target is null: the arrow is hidden and the click marker is placed 4 units
      // above the level start spot at scale 0.7.
      main.ToggleVisible(main.globalarrow,false);
      main.setglobalclick(true,main.testarea[nr].GetComponent<level>().levelStartSpot,new Vector3(0,4f,0), true, Quaternion.Euler(0,0,0), new Vector3(0.7f, 0.7f, 0.7f));
    }

    public void showhide_text(bool b, string str = "")
    {
        // nr_pillar is not toggled here, so the pillar number stays visible.
        nr_front.SetActive(b);
        nr_back.SetActive(b);
        level_back.SetActive(b);
        level_front.SetActive(b);
    }

    private void keypresses()
    {
    }

    public void setcolors(Color32 c)
    {
        // Children are found by name, so renaming ball, pillar, spring or its plateau child breaks
        // colouring.
        transform.Find("ball").GetComponent<MeshRenderer>().material.color = c;
        transform.Find("pillar").GetComponent<MeshRenderer>().material.color = c;
        transform.Find("spring").Find("plateau").GetComponent<MeshRenderer>().material.color = c;
    }
}
