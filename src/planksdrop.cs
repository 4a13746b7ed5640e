/*
 * Builds a row of planks from ori under this object and drops them one at a time. startdropping
 * frees the first plank's rigidbody constraints, and a chained DOTween interval frees the next one
 * every interval seconds. The box shrinks as planks fall, and init destroys the children and
 * rebuilds the row.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class planksdrop : MonoBehaviour
{
    public GameObject cable1, cable2, ori, box;
    List<GameObject> planks;
    public int total;
    public float interval;
    public float spacing;

    Sequence S;

    public float cablesize;
    public float rot;

    int counter;

    // Start is called before the first frame update
    void Start()
    {
        init();
        cable1.transform.localScale = new Vector3(cablesize, 1, 1);
        cable2.transform.localScale = new Vector3(cablesize, 1, 1);
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void init()
    {
        cleanup();
        genplanks(total);
        counter = 0;
        // Kills any drop chain still pending, so a restart does not keep freeing planks of the new
        // row.
        S.Kill();

        transform.parent.transform.localRotation = Quaternion.Euler(0,rot,0);
    }

    public void genplanks(int nr)
    {
        planks = new List<GameObject>();

        for (int i = 0; i < nr; i++)
        {
            Vector3 posdiff = new Vector3(i * spacing, 0, 0);
            GameObject clone = Instantiate(ori, transform.position + posdiff, Quaternion.identity, transform);
            planks.Insert(planks.Count, clone);
        }
        // With total 10 and spacing 0.5, the box is 5.5 wide and sits at x = 5, one spacing past
        // the last plank at 4.5.
        box.transform.localScale = new Vector3(Mathf.Abs((total + 1) * spacing), 1, 1);
        box.transform.localPosition = new Vector3(nr * spacing, 0, 0);
    }

    public void startdropping()
    {
        drop();
    }

    void drop()
    {
        // The chain ends when counter reaches the plank count, because no new interval is
        // scheduled then. That last call shrinks the box to zero width when total equals the
        // count.
        if (counter < planks.Count)
        {
            planks[counter].GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
            S = DOTween.Sequence().AppendInterval(interval).OnComplete(() =>
                {
                    drop();
                });
        }
        box.transform.localScale = new Vector3(Mathf.Abs((total - counter) * spacing), 1, 1);
        counter++;
    }


    public void cleanup()
    {
        foreach (Transform t in transform)
        {
            Destroy(t.gameObject);
        }
    }
}
