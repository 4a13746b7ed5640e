using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The on-screen stick. input is the pointer's offset from the stick's centre, at most 1 long;
/// busy while the pointer is held.
/// </summary>
public class FixedJoystick : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    public Vector2 input;
    public bool busy;

    public void OnPointerDown(PointerEventData eventData)
    {
        busy = true;
        OnDrag(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        Vector2 offset = eventData.position - (Vector2)transform.position;
        input = offset.magnitude > 1 ? offset / offset.magnitude : offset;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        forcemouseup();
    }

    public void resethandle()
    {
        input = Vector2.zero;
    }

    public void forcemouseup()
    {
        busy = false;
        resethandle();
    }
}
