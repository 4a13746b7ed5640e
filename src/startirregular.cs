using UnityEngine;
using UnityEngine.EventSystems;


/// <summary>
/// Starts an irregular-verb exercise at index loc.
/// </summary>
public class startirregular : MonoBehaviour, IPointerClickHandler
{
    public main main;
    public EX_irregular EX_irregular;
    public int loc;
    public void OnPointerClick (PointerEventData pointerEventData)
    {
    }

    void OnMouseDown()
    {
        clicked ();
    }

    public void clicked()
    {
        // only way to get to a non-active Irregular switch is to use the previous
        bool _do = true;
        // Index 0 always starts; a later one is blocked while the fence of the previous one, loc -
        // 1, is active.
        if ( loc > 0)
        {
            if ( EX_irregular.fences[loc-1].activeInHierarchy)
            {
                _do = false;
            }
        }
        if ( _do)
        {
            EX_irregular.trigger_irregular[loc].startnew ();
        }
    }
}
