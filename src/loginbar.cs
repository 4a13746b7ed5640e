/*
 * A floating login bar that bobs without end and is shown only while not logged in. Pressing it
 * opens the main menu, and releasing it shows submenu 3.
 */
using UnityEngine;
using TMPro;
using UnityEngine.EventSystems;
using DG.Tweening;

public class loginbar : MonoBehaviour, IPointerUpHandler, IPointerDownHandler
{
    public main main;
    public Transform tr;

    void Start()
    {
        Sequence saucerAppearingSequence = DOTween.Sequence();
        saucerAppearingSequence.Append(tr.DOLocalMove(new Vector3(0, .5f, 0), 2f));
        // Loops -1 with Yoyo, so tr moves between its start and (0, 0.5, 0) over 2 seconds each
        // way, forever.
        saucerAppearingSequence.SetLoops(-1, LoopType.Yoyo);
    }

    public void showhide()
    {
        if (DBManager.LoggedIn)
        {
            transform.gameObject.SetActive(false);
        }
        else
        {
            transform.gameObject.SetActive(true);
        }
    }

    public void OnPointerUp(PointerEventData pointerEventData)
    {

    }

    public void OnPointerDown(PointerEventData pointerEventData)
    {

    }

    void OnMouseDown()
    {
        main.UI_MAINMENU.GetComponent<MAINMENU>().showhide_mainmenu(true);
    }

    void OnMouseUp()
    {
        main.UI_MAINMENU.GetComponent<MAINMENU>().showsub(3);
    }
}
