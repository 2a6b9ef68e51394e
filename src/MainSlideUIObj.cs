/*
 * Drives the experience bar and its label. InitObj snaps both to a value with no animation, while
 * Refresh updates the label at once and animates the bar with LevelSliderMove, but only when exp
 * or maxExp changed. Both choose the bar texture from the player's level.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MainSlideUIObj : MonoBehaviour
{
    public UISlider expSlider;
    public UILabel expLabel;

    ulong oldexp;
    ulong oldmaxExp;

    /// <summary>
    /// Set only by InitObj; Refresh reuses it for the label format.
    /// </summary>
    private bool showMax;

    public float levelSliderMoveTime = 1f;
    public AnimationCurve levelSliderCurve;
    Coroutine lsmCor;

    public UITexture fore;
    public UITexture backg;
    public Texture tex1;
    public Texture tex2;

    /// <summary>
    /// Sets the bar and label at once, without animation. showMax chooses between "exp/max" and exp
    /// alone, and Refresh keeps that choice.
    /// </summary>
    public void InitObj(ulong exp,ulong maxExp,bool showMax=true)
    {
        if (showMax)
            expLabel.text = exp.ToString() + "/" + maxExp.ToString();
        else
            expLabel.text = exp.ToString();
        // Fraction of the bar filled, for example 30 of 120 gives 0.25.
        expSlider.value = (float)exp / maxExp;
        oldexp = exp;
        oldmaxExp = maxExp;
        this.showMax = showMax;
        // Cancels a running slide so it cannot overwrite the snapped value.
        StopAllCoroutines();
        RefershTex();
    }
    public void Refresh(ulong exp, ulong maxExp)
    {
        if (oldexp != exp|| oldmaxExp !=maxExp)
        {
            RefershTex();
            oldexp = exp;
            oldmaxExp = maxExp;
            if (showMax)
                expLabel.text = exp.ToString() + "/" + maxExp.ToString();
            else
                expLabel.text = exp.ToString();
            StopAllCoroutines();

            lsmCor = StartCoroutine(LevelSliderMove());
        
        }
    }

    private void RefershTex()
    {
        // Players at level 11 or below get tex1, higher levels tex2.
        if (PlayerEntity.instanse.level <= 11)
        {
            fore.mainTexture = tex1;
            backg.mainTexture = tex1;
        }
        else
        {
            fore.mainTexture = tex2;
            backg.mainTexture = tex2;
        }
    }

    /// <summary>
    /// Eases the bar from its current fill to oldexp/oldmaxExp along levelSliderCurve over
    /// levelSliderMoveTime, then writes the exact target so the curve's end value does not matter.
    /// </summary>
    IEnumerator LevelSliderMove()
    {
        float oldValue = expSlider.value;
        float newValue = (float)oldexp / oldmaxExp;

        float time = 0;
        while (true)
        {
            time += Time.deltaTime;
            expSlider.value = levelSliderCurve.Evaluate(time / levelSliderMoveTime) * (newValue - oldValue) + oldValue;
            if (time >= levelSliderMoveTime)
            {
                expSlider.value = newValue;
                break;
            }
            yield return 0;
        }
    }

}
