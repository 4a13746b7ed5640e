using UnityEngine;

public class triggerdropplanks : MonoBehaviour
{
    public playgame playgame;
    public planksdrop planksdrop;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.gameObject == playgame.playercontroller.player)
        {
            // Fires on every player entry; repeat entries call startdropping again.
            planksdrop.startdropping();
        }
    }
}
