using UnityEngine;

public class ramp : MonoBehaviour
{
    public ingame ingame;
    public exitarea exitarea;
    public playgame playgame;
    public GameObject holder;
    public bool on;

    // Start is called before the first frame update

    void Start()
    {
        // Fixed 20 degree turn about Y, not taken from a field.
        holder.transform.rotation = Quaternion.Euler(0, 20, 0);
    }
}
