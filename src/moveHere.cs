/*
 * Clicking this object's collider makes DOTween move the target GameObject to this object's
 * position over one second.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

public class movehere : MonoBehaviour, IPointerClickHandler
{
    public GameObject target;
    void Start () {
    }

    public void OnPointerClick (PointerEventData pointerEventData)
    {
    }

    void OnMouseDown()
    {
        clicked ();
    }

    public void clicked()
    {
        target.transform.DOMove (transform.position, 1f);
    }

}
