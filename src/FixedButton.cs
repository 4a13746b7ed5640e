using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Exposes whether the pointer is currently held down on this UI element.
/// </summary>
public class FixedButton : MonoBehaviour, IPointerUpHandler, IPointerDownHandler
{
    [HideInInspector]
    public bool Pressed;


    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
    /// <summary>
    /// Pressed stays true until the matching pointer-up arrives.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        Pressed = true;
    }




    public void OnPointerUp(PointerEventData eventData)
    {
        Pressed = false;
    }
}
