using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The swipe area. TouchDist is how far the pointer was dragged since the last frame.
/// </summary>
public class FixedTouchField : MonoBehaviour, IPointerDownHandler, IDragHandler
{
    [HideInInspector]
    public Vector2 TouchDist;
    Vector2 PointerOld;

    public void OnPointerDown(PointerEventData eventData)
    {
        PointerOld = eventData.position;
    }

    public void OnDrag(PointerEventData eventData)
    {
        TouchDist = eventData.position - PointerOld;
        PointerOld = eventData.position;
        StartCoroutine(endofframe());
    }

    IEnumerator endofframe()
    {
        yield return new WaitForEndOfFrame();
        TouchDist = Vector2.zero;
    }
}
