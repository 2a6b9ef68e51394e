/*
 * Animates a pie chart built from stacked FollowRound slices. Refresh turns a list of integers
 * into fractions of their sum. A coroutine then eases each slice's fill from its current amount to
 * the new fraction over movetime seconds, shaped by curve.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class CircularChartManager : MonoBehaviour {
	public List<FollowRound> rounds;
	
	
    public AnimationCurve curve;
    public float movetime;
	
	
	/// <summary>
	/// Each slice gets a colour by its index and starts empty and unrotated.
	/// </summary>
	void Awake()
    {
        for (int i = 0; i < rounds.Count; i++)
        {
            rounds[i].transform.localRotation = Quaternion.identity;
            rounds[i].InitObj(GlobleHelper.GetColor(i));
            rounds[i].Refresh(0);
             
        }
    }

    public void Refresh(List<int> values)
    {
        List<float> oldValue = new List<float>();
		List<float> statetemp = new List<float>();

        int sumvalue = 0;
		
        for (int i = 0; i < rounds.Count; i++)
        {
            oldValue.Add(rounds[i].currTexture.fillAmount);
        }

        for (int i = 0; i < values.Count; i++)
        {
            sumvalue += values[i]; 
        }

        for (int i = 0; i < rounds.Count; i++)
        {
            // Each fraction is value divided by the sum, so values 1 and 3 give 0.25 and 0.75. An
            // all-zero list gives 0 for every slice. values needs at least as many entries as
            // rounds.
            statetemp.Add(sumvalue == 0 ? 0 : (float)values[i]/sumvalue);
        }
         // Stopping the previous animation first means a new Refresh starts from the fills reached
         // so far.
         StopAllCoroutines();
         StartCoroutine(Move(oldValue, statetemp));  
    }


    IEnumerator Move(List<float> oldList, List<float> newList)
    {
       float time = 0f;
        while (true)
        {
            time += Time.deltaTime;
            if (time > movetime)
            {
                time = movetime;
            }

            for (int i = 0; i < oldList.Count; i++)
            {
                float oldV = oldList[i];
                float newV = newList[i];

                float rate = curve.Evaluate((time / movetime));
                rounds[i].Refresh(rate * (newV - oldV) + oldV);
            }

            // The final frame sets the exact target fractions rather than relying on the curve
            // ending at 1.
            if (time >= movetime)
            {
                for (int i = 0; i < oldList.Count; i++)
                {
                    rounds[i].Refresh(newList[i]);
                }
                yield break;
            }
            else
            {
                yield return 0;
            }
        }
    }
}
