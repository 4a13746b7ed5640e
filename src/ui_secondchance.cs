/*
 * Shows remaining chances as circles and mistakes as x marks, and animates a cross when a chance
 * is lost. processmistakes lights one x per mistake and calls main.subtract on reaching the limit.
 * animate_cross enlarges the cross together with the exam scorebar's current red mark while fading
 * the mark out, then restores both.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ui_secondchance : MonoBehaviour
{
    public main main;
    public GameObject[] circ;
    public GameObject[] x;
    public GameObject cross;

    public void Start()
    {
        cross.SetActive(false);
    }

    public void show(int max)
    {
        // Circles are only hidden or moved here: 0 hides all, 1 keeps circ[0], 2 keeps two, and
        // above 2 keeps three; negative values change nothing.
        if (max == 0)
        {
            foreach (var o in circ)
            {
                o.SetActive(false);
            }
        }
        else if (max == 1)
        {
            circ[1].SetActive(false);
            circ[2].SetActive(false);
        }
        else if (max == 2)
        {
            circ[2].SetActive(false);
            // Two circles are spread to -50 and 50 units.
            circ[0].transform.localPosition = new Vector3(-50, 0, 0);
            circ[1].transform.localPosition = new Vector3(50, 0, 0);
        }
        else if (max > 2)
        {
            // circ[1] keeps its position; only the outer circles move to ±100.
            circ[0].transform.localPosition = new Vector3(-100, 0, 0);
            circ[2].transform.localPosition = new Vector3(100, 0, 0);
        }
    }

    public void processmistakes()
    {
        no_x();
        // x needs at least main.mistakes entries.
        for (int k = 0; k < main.mistakes; k++)
        {
            x[k].SetActive(true);
        }

        // Reaching mistakes_max calls main.subtract and restarts the count at 0; the x marks stay
        // shown until no_x runs.
        if (main.mistakes == main.mistakes_max)
        {
            main.subtract();
            main.mistakes = 0;
        }
    }

    public void no_x()
    {
        foreach (var o in x)
        {
            o.SetActive(false);
        }
    }

    public void animate_cross()
    {
        var TWS = DOTween.Sequence();

        cross.SetActive(true);
        cross.transform.localScale = new Vector3(1, 1, 1);
        cross.transform.localPosition = new Vector3(0, 0, 0);

        //verwijder buitste rood
        var red = main.ui_exam.transform.Find("scorebar").GetComponent<scorebar>().obj[Mathf.Max(main.ui_exam.transform.Find("scorebar").GetComponent<scorebar>().currentscore, 0)].GetComponent<checkbox>().red;
        // red is the checkbox mark at the scorebar's currentscore, clamped to index 0 when the
        // score is negative; its colour is saved in col before fading.
        var img = red.GetComponent<Image>();
        Color col = img.color;
        // Joined steps run together: red and the cross grow to 4× while red fades to alpha 0, all
        // in 1.5 s; afterwards scale and colour are restored so they can be reused.
        TWS.AppendCallback(() =>
            {
                no_x();
            })
            .Append(red.transform.DOScale(new Vector3(4, 4, 4), 1.5f))
            .Join(DOTween.ToAlpha(() => red.transform.GetComponent<Image>().color,
                c => red.transform.GetComponent<Image>().color = c, 0.0f, 1.5f))
            .Join(cross.transform.DOScale(new Vector3(4, 4, 4), 1.5f))
            .AppendCallback(() =>
            {
                red.transform.localScale = new Vector3(1, 1, 1);
            })
            .AppendCallback(() =>
            {
                cross.transform.localScale = new Vector3(1, 1, 1);
            })
            .AppendCallback(() =>
            {
                img.color = col;
            })
            .AppendCallback(() =>
            {
                cross.SetActive(false);
            })
            .AppendCallback(() =>
            {
                main.ui_exam.transform.Find("scorebar").GetComponent<scorebar>().noreds();
            })
            .SetEase(Ease.OutCubic);
    }
}
