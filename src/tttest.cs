using DG.Tweening;
using UnityEngine;

public class tttest : MonoBehaviour
{
    public GameObject inc;
    public GameObject cube;
    
    // Start is called before the first frame update
    void Start()
    {
        transform.eulerAngles = new Vector3(0,0,0);
        // Two full turns backwards over 10 seconds, counted from the current rotation.
        transform.DORotate(new Vector3(-720,0,0),10f).SetRelative();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
