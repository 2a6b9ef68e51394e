/*
 * Shows a running "+N" total that counts up as values arrive. AddValue adds to maxCount and
 * restarts Show, which counts from the shown number to the new total while the scale and alpha
 * tweens replay. OnTAFinishShow resets both counts, so the next round starts from zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIAddCountLabel : Utility.SingletonMonoBehaviour<UIAddCountLabel>
{
    int currCount = 0;
    int maxCount = 0;

    public UILabel label;
    public TweenScale ts;
    public TweenAlpha ta;

    public void AddValue(int value)
    {
        maxCount += value;
        // A restart counts on from currCount, so several quick gains add up.
        StopAllCoroutines();
        StartCoroutine(Show());
    }

    public void OnTAFinishShow()
    {
        currCount = 0;
        maxCount = 0;
    }

    IEnumerator Show()
    {
        int start = currCount;
        int end = maxCount;
        float t = 0;
        // Counting takes a quarter of the alpha tween; with duration 2 and a move from 10 to 30,
        // the label shows +20 at 0.25 seconds.
        float maxt = ta.duration / 4f;

        ts.ResetToBeginning();
        ts.PlayForward();
        ta.ResetToBeginning();
        ta.PlayForward();

        while (true)
        {
            t += Time.deltaTime;
            currCount = start + (int)((end - start) * (t / maxt));
            label.text = "+" + currCount;
            if (t >= maxt)
            {
                currCount = end;
                label.text = "+" + end;
                break;
            }
            yield return 0;
        }
    }
}
