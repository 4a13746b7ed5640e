/*
 * Holds four inspector-assigned object references for other scripts to use.
 */
using UnityEngine;

public class checkbox : MonoBehaviour
{
    public GameObject grey;
    public GameObject yellow;
    public GameObject red;
    public GameObject checkmark;
}
