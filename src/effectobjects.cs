/*
 * Holds an inspector-set array of effect objects for other scripts to index.
 */
using UnityEngine;

public class effectobjects : MonoBehaviour
{
    public GameObject[] obj; //0 coin; 1 dump
}
