using UnityEngine;

public class ui_pill : MonoBehaviour
{
    public main main;
    public GameObject settings;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    /// <summary>
    /// Does nothing.
    /// </summary>
    public void togglesettings()
    {
    }
}
