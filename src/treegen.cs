/*
 * Scatters nr copies of prefabs[0] as children within ±w by ±h, each with a random uniform scale
 * between minscale and maxscale and a random turn about the up axis, and keeps them in tree.
 */
using System.Collections.Generic;
using UnityEngine;

public class treegen : MonoBehaviour
{
    public int nr;
    public int w;
    public int h;
    public float minscale;
    public float maxscale;
    
    public List<GameObject> tree;
    public GameObject[] prefabs;
    public GameObject sloap;

    // Start is called before the first frame update
    void Start()
    {
        tree = new List<GameObject>();
        for (int i = 0; i < nr; i++)
        {
            GameObject go1;
            go1 = Instantiate(prefabs[0], transform.position, Quaternion.identity, transform);
            tree.Insert(tree.Count, go1);

            float rand = Random.Range(minscale, maxscale );
            // The integer overload of Random.Range excludes its maximum, so x lies from -w to w-1.
            go1.transform.localPosition = new Vector3(Random.Range(-w,w), 0, Random.Range(-h,h));
            go1.transform.localScale = new Vector3(rand, rand, rand);
            // The negated parent X angle offsets the parent's tilt; the yaw then adds whole
            // degrees from -180 to 179.
            go1.transform.localRotation = Quaternion.Euler(-transform.eulerAngles.x, 0, 0);
            go1.transform.localRotation *= Quaternion.AngleAxis(Random.Range(-180, 180), Vector3.up);
        }
    }

    // Update is called once per frame
    void Update()
    {
    }
}
