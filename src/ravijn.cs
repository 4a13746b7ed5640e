using UnityEngine;

public class ravijn : MonoBehaviour
{
    public ingame ingame;
    public exitarea exitarea;
    public playgame playgame;
    public GameObject holder;
    public bool on;

    // Start is called before the first frame update

    void Start()
    {
        // Resets the holder's rotation to identity.
        holder.transform.rotation = Quaternion.Euler(0, 0, 0);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
