/*
 * A face-down card in the first exercise that turns over when tapped and reports to EX_irregular.
 * It starts rotated 180° about Y. A tap reveals it and counts a flip, and once the turn finishes
 * the card locks and passes its nr to EX_irregular.process. turn(false) rotates it back and clears
 * revealed after the turn and a one-second pause.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/* main script for 1st Exercise
* mouseover; flipping coins
*/
public class irregular : MonoBehaviour, IPointerClickHandler
{
    public main main;
    public GameObject BGobject;
    public GameObject canvas;
    public EX_irregular EX_irregular;
    public TextMeshPro _tekst;
    public int nr;
    public int v;
    public int vv;
    public string txt;
    public bool clickable;
    public bool revealed;

    // Start is called before the first frame update
    void Start()
    {
        init();
    }

    private void init() {
        clickable = true;
        _tekst.SetText(txt, true);
        transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
    }
    
    /// <summary>
    /// Clears swipeblock on press; the tap counts on release only if nothing set swipeblock again
    /// in between.
    /// </summary>
    void OnMouseDown() {
        main.playercontroller.swipeblock = false;
    }

    void OnMouseUp() {
        if(!main.playercontroller.swipeblock) {
            click();
        }
    }

    // implementing the IPointerClickHandler interface for android
    public void OnPointerClick(PointerEventData pointerEventData) {

    }

    private void click() {
        // Ignored while the exercise holds input, after the card is revealed, or while clickable
        // is false.
        if(!EX_irregular.hold && !revealed && clickable) {
            turn(true);
            revealed = true;
            EX_irregular.flipped++;
        }
    }

    public void turn(bool reveal) {
        Sequence T = DOTween.Sequence();
        if(reveal) {
            main.Audio.play_effect(main.Audio.beep_info);
            T.Append(transform.DOLocalRotate(new Vector3 (0f, 0f, 0f), 1f, RotateMode.Fast));
            T.OnComplete(()=>
                {
                    fb();
                }
            );
        } else {
            // The turn back plus a 1 s pause run before revealed clears, so the card cannot be
            // flipped again until then, even though clickable is set at once.
            T.Append(transform.DOLocalRotate(new Vector3 (0f, 180f, 0f), 1f, RotateMode.Fast)).AppendInterval(1f);
            T.OnComplete(()=>
                {
                    fa();
                }
            );
            clickable = true;
        }
        
        // The ease applies to the whole sequence, not only its first step.
        T.SetEase(Ease.OutCubic);
    }

    private void fa() {
        revealed = false;
    }

    /// <summary>
    /// Runs after the reveal turn: locks the card and hands its nr to the exercise.
    /// </summary>
    private void fb() {
        clickable = false;
        EX_irregular.process(nr);
    }
}
