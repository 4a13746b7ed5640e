using UnityEngine;
using DG.Tweening;

/*
    simple script that takes palyer to a fixed position. Just use fromheretohere.cs instead.
*/
public class gohere : MonoBehaviour
{
    public playercontroller playercontroller;
    public GameObject target;
    // Start is called before the first frame update
    void Start()
    {
        // Looks the controller up at runtime by object name, so the scene must contain an object
        // named PROCESSOR.
        playercontroller = GameObject.Find("PROCESSOR").GetComponent<playercontroller>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject == playercontroller.player) {
            playercontroller.player.transform.DOMove(target.transform.position, 1f);
        }
    }
}
