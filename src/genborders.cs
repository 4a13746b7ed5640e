/*
 * At Start, fills two straight lines with copies of ori, one from obj1a to obj1b and one from
 * obj2a to obj2b. Each copy gets the shared track and a trackshroom force of -5 on x. The four
 * marker objects are hidden afterwards.
 */
using System.Collections.Generic;
using UnityEngine;

public class genborders : MonoBehaviour
{
    public playgame playgame;

    public GameObject obj1a, obj1b, obj2a, obj2b, ori;
    public int dups; // count

    public track track;

    List<GameObject> OBJ1;
    List<GameObject> OBJ2;
    void Start()
    {
        OBJ1 = new List<GameObject>();
        OBJ2 = new List<GameObject>();

        Vector3 dir1 = obj1b.transform.position - obj1a.transform.position;
        Vector3 dir2 = obj2b.transform.position - obj2a.transform.position;
        // The loop is inclusive, so dups steps give dups + 1 copies per line, and the last one
        // lands exactly on the end marker. For example, dups = 4 over a 10-unit span puts copies
        // at 0, 2.5, 5, 7.5 and 10.
        for (int i = 0; i <= dups; i++)
        {
            Vector3 pos1 = new Vector3(
                (dir1.x / dups) * i,
                (dir1.y / dups) * i,
                (dir1.z / dups) * i
                );

            GameObject clone = Instantiate(ori, obj1a.transform.position + pos1, Quaternion.identity, transform);
            clone.GetComponent<trackshroom>().track = track;
            clone.GetComponent<trackshroom>().force = new Vector3(-5, 0, 0);
            OBJ1.Insert(OBJ1.Count, clone);

            Vector3 pos2 = new Vector3(
                (dir2.x / dups) * i,
                (dir2.y / dups) * i,
                (dir2.z / dups) * i
                );

            GameObject clone2 = Instantiate(ori, obj2a.transform.position + pos2, Quaternion.identity, transform);
            clone2.GetComponent<trackshroom>().track = track;
            clone2.GetComponent<trackshroom>().force = new Vector3(-5, 0, 0);
            OBJ2.Insert(OBJ2.Count, clone2);
        }
        // The markers only serve as end points, so they are hidden once the copies exist.
        obj1a.SetActive(false);
        obj1b.SetActive(false);
        obj2a.SetActive(false);
        obj2b.SetActive(false);
    }

    void Update()
    {

    }

}
