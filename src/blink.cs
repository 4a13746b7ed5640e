using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

/// <summary>
/// Toggles the objects in obj on and off while reference is active in the hierarchy; each phase
/// lasts blinktime seconds.
/// </summary>
public class blink : MonoBehaviour
{
    public GameObject[] obj; // if we need to blink more objects
    public GameObject[] txt;
    public float blinktime;
    private float timer;
    public GameObject reference;
    private bool b;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(reference.activeInHierarchy) {
            timer += Time.deltaTime;
            // Example: with blinktime 0.5 the objects are hidden for the first 0.5 s, then shown
            // until 1.0 s, when the cycle restarts.
            if(timer > blinktime) b = true;
            if(timer >= (2f * blinktime)) {
                b = false;
                timer = 0f;
            }
            for(int i = 0; i < obj.Length; i++)
                obj[i].SetActive(b);
        }
    }

    /// <summary>
    /// Needs at least two entries in txt, each carrying a TextMeshProUGUI; both get the same
    /// string.
    /// </summary>
    public void settext(string str)
    {
        txt[0].GetComponent<TextMeshProUGUI>().text = str;
        txt[1].GetComponent<TextMeshProUGUI>().text = str;
    }
}
