/*
 * Moves this object back and forth forever between the local positions of from and to, turning 180
 * degrees at each end.
 */
using DG.Tweening;
using UnityEngine;

public class singlecariage : MonoBehaviour
{
    [SerializeField]
    private float time = 20;
    public GameObject from;
    public GameObject to;
    public Sequence S1;

    // Start is called before the first frame update
    void Start()
    {
        go();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void go()
    {
        S1 = DOTween.Sequence();
        // One loop lasts 2 * time + 6 seconds, which is 46 with the default of 20. The target
        // positions are read once here, so moving from or to later has no effect.
        S1
            .Append(this.transform.DOLocalMove(to.transform.localPosition, time).SetEase(Ease.Linear))
            .Append(this.transform.DOLocalRotate(new Vector3(0, 180, 0), 3).SetEase(Ease.Linear))
            .Append(this.transform.DOLocalMove(from.transform.localPosition, time).SetEase(Ease.Linear))
            .Append(this.transform.DOLocalRotate(new Vector3(0, 0, 0), 3).SetEase(Ease.Linear))
            .SetLoops(-1, LoopType.Restart);
    }
}
