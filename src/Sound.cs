/*
 * Component whose Start and Update are empty, so it adds no behaviour.
 */
using UnityEngine;

public class Sound : MonoBehaviour {
    void Start () {     }
    void Update () {     }
}
