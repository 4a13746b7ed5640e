/*
 * Initialises DOTween when this component's Start runs.
 */
using DG.Tweening;
using UnityEngine;

public class tweener : MonoBehaviour
{
    public float t;
    
    void Start()
    {
        DOTween.Init();
    }
    
    void dost(GameObject targ)
    {
        var TWS = DOTween.Sequence();

    }
}
