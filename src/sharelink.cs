/*
 * Hooks its button to a handler that only logs that sharing is unavailable, and stores the
 * application's focus state in a flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class sharelink : MonoBehaviour
{
    public Button shareButton;

    private bool isFocus = false;
    private bool isProcessing = false;

    private void Start()
    {
        shareButton.onClick.AddListener(ShareText);
    }

    private void OnApplicationFocus(bool focus)
    {
        isFocus = focus;
    }

    private void ShareText()
    { 
        Debug.Log("No sharing set up for this platform.");
    }
}
