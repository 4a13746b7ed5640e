using TMPro;
using UnityEngine;

public class ui_msg : MonoBehaviour
{
    public TextMeshProUGUI msg;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    /// <summary>
    /// Sets the text and shows the message in one call.
    /// </summary>
    public void txt(string str)
    {
        print("txt");
        msg.SetText(str);
        showhide(true);
    }

    public void showhide(bool b)
    {
        // Hides this whole object, so Start-time and Update code on it stop too.
        transform.gameObject.SetActive(b);
    }
}
