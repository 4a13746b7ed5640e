/*
 * Shows or hides a settings panel, which starts hidden. The toggle reads activeInHierarchy, so a
 * panel under an inactive parent counts as hidden and is switched on.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ui_Audio : MonoBehaviour ,ISelectHandler

{
    public main main;
    public GameObject settings;

    // Start is called before the first frame update
    void Start()
    {
        showsettings(false);
    }

    public void togglesettings()
    {
        showsettings(!settings.activeInHierarchy);
    }

    public void showsettings(bool b)
    {
        settings.SetActive(b);
    }
    
    public void OnSelect(BaseEventData eventData)
    {
        Debug.Log(gameObject.name + " was selected");
    }
}
