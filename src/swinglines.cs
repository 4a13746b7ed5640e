/*
 * Stretches four line transforms between pairs of points when connectlines is called. Each line is
 * turned to face its end point, and its z scale is set to half the distance, so ends 6 units apart
 * give a z scale of 3.
 */
using UnityEngine;

public class swinglines : MonoBehaviour
{
    public Transform l1a;
    public Transform end1a;
    public Transform l1b;
    public Transform end1b;
    public Transform l2a;
    public Transform end2a;
    public Transform l2b;
    public Transform end2b;
  
    public void connectlines(){
        l1a.LookAt(end1a);
        l1a.localScale = new Vector3(1, 1, Vector3.Distance(l1a.position, end1a.position) / 2);
        l1b.LookAt(end1b);
        l1b.localScale = new Vector3(1, 1, Vector3.Distance(l1b.position, end1b.position) / 2);
        l2a.LookAt(end2a);
        l2a.localScale = new Vector3(1, 1, Vector3.Distance(l2a.position, end2a.position) / 2);
        l2b.LookAt(end2b);
        l2b.localScale = new Vector3(1, 1, Vector3.Distance(l2b.position, end2b.position) / 2);
    }

    
}
