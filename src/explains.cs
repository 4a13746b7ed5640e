/*
 * Advances explanation panels when their OK button is pressed, going by the name of the button's
 * parent. A hides itself and shows its sibling B, while B and AB hide themselves and close the
 * explanation UI.
 */
using UnityEngine;
using UnityEngine.UI;

public class explains : MonoBehaviour
{
    public main main;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void OnClicked(Button button) {
        // The beep plays on every click, including clicks under a parent with any other name,
        // which change nothing.
        main.Audio.play_effect(main.Audio.beep_info);
        
        if(button.transform.parent.name == "A") {
            button.transform.parent.parent.transform.Find("A").gameObject.SetActive(false);
            button.transform.parent.parent.transform.Find("B").gameObject.SetActive(true);
            return;
        }
        if(button.transform.parent.name == "B") {
            button.transform.parent.parent.transform.Find("B").gameObject.SetActive(false);
            main.close_ui_explanation();
            return;
        }
        if(button.transform.parent.name == "AB") {
            button.transform.parent.parent.transform.Find("AB").gameObject.SetActive(false);
            main.close_ui_explanation();
        }
    }
}
