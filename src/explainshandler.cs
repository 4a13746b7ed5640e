using UnityEngine;

/// <summary>
/// Two-page panel; page B starts hidden until the first page is confirmed.
/// </summary>
public class explainshandler : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        transform.Find("B").gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void click_ok_A()
    {
        transform.Find("B").gameObject.SetActive(true);
    }

    public void click_ok_B()
    {
        transform.Find("B").gameObject.SetActive(false);
    }
}
