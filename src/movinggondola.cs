/*
 * Shuttles a gondola endlessly between two points with a DOTween sequence that can be paused and
 * resumed.
 */
using UnityEngine;
using DG.Tweening;

public class movinggondola : MonoBehaviour
{
    public GameObject gondola;
    public Transform startpoint, endpoint;
    public float time;
    public Sequence S;
    // Start is called before the first frame update
    void Start()
    {
        gondola.transform.position = startpoint.position;
        S = DOTween.Sequence();
        // Moves the gondola's parent; -1 loops with Yoyo make endless out-and-back trips.
        S.Append(gondola.transform.parent.transform.DOMove(endpoint.position, time).SetEase(Ease.Linear)).SetLoops(-1, LoopType.Yoyo);
    }

    public void Spause()
    {
        S.Pause();   
    }

    public void Splay()
    {
        S.Play();
    }
}
