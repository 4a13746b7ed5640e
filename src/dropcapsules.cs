/*
 * Spawns copies of the ori template as children of this transform and destroys them again. drop
 * and cleanup share only the child hierarchy, so cleanup also removes any other children.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class dropcapsules : MonoBehaviour
{
    public GameObject ori;
    private List<GameObject> bed;
    // Start is called before the first frame update
    void Start()
    {
    }

    public void drop(int nr)
    {
        bed = new List<GameObject>();
        for(int i = 0; i < nr; i++){
            // Integer Random.Range excludes its maximum, so x and z fall in -3..2 and the height
            // in 5..19 above this object.
            Vector3 locpos = new Vector3(Random.Range(-3,3), Random.Range(5,20), Random.Range(-3,3));
            GameObject coin = Instantiate(ori, transform.position + locpos, Quaternion.identity, transform);
            bed.Insert(bed.Count, coin);
        }
    }

    public void cleanup()
    {
        foreach(Transform child in transform) {
            GameObject.Destroy(child.gameObject);
        }
    }
}
