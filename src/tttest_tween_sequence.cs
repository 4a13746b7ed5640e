/*
 * Builds a DOTween sequence at start: a one-bounce jump to the origin, then a move to (1, 2, 3).
 * counter increments on each sequence update.
 */
using UnityEngine;

using DG.Tweening;

/// <summary>
/// Tweens a transform's position.
/// </summary>
public class tttest_tween_sequence : MonoBehaviour
{
    void Update()
    {
    }
    int counter;
    void Start()
    {
        // t is each step's duration, so the appended steps run for 4 seconds in total.
        float t = 2f;
        DG.Tweening.Sequence sequence = DOTween.Sequence()
            .Append(transform.DOJump(new Vector3(0,0, 0), 1.5f, 1, t, false))
            .OnUpdate(delegate () { OnUpdate1(); }).Append(transform.DOMove(new Vector3(1, 2, 3), t, false))
             .OnUpdate(delegate () { OnUpdate2(); }); 
    }
        void OnUpdate1()
    {
        counter++;
    }
            void OnUpdate2()
    {
        counter++;
    }
}
