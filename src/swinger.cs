/*
 * Swings an object about its local X axis in an endless DOTween loop with a random duration and
 * optional random direction, pausing whenever the game is off.
 */
using UnityEngine;
using DG.Tweening;

public class swinger : MonoBehaviour
{
    public playgame playgame;
    public GameObject obj;
    public float rot = 80f;
    public float mintime = 2f, maxtime = 5f;

    //ease type
    [SerializeField]
    Ease ease  = Ease.Linear;

    public bool randirection;
    float ang;
    float time;
    [SerializeField]
    int swingtype;

    int dir;

    [SerializeField]
    LoopType looptype;

    //sequence
    public Sequence S;

    // Start is called before the first frame update
    void Start()
    {
        if(randirection)
        {
        // Range(0, 2) on ints yields 0 or 1, so this gives -1 or 1.
        dir = Random.Range(0, 2) * 2 - 1;
        }else{
        dir = 1;
        }
        ang = rot * dir;
        time = Random.Range(mintime, maxtime);

        switch(swingtype)
        {
            case 1:
            swing1();
            break;
            default:
            // Starting at +ang lets the tween to -ang cover the full arc, e.g. 80 to -80.
            obj.transform.localRotation = Quaternion.Euler(ang,0,0);
            swing0();
            break;
        }
    }

    void Update()
    {
        // Checked every frame against playgame.on.
        if (!playgame.on)
        {
        S.Pause();
        }else{
        S.Play();
        }
    }

    void swing0()
    {
        S = DOTween.Sequence();
        S.Append(obj.transform.DOLocalRotate(new Vector3(-ang,0,0), time, RotateMode.Fast)).SetEase(ease).SetLoops(-1, looptype);
    }

    void swing1()
    {
        S = DOTween.Sequence();
        // Unlike swing0, FastBeyond360 allows turns past 360 degrees.
        S.Append(obj.transform.DOLocalRotate(new Vector3(ang,0,0), time, RotateMode.FastBeyond360)).SetEase(ease).SetLoops(-1, looptype);
    }
}
