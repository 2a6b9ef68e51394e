/*
 * A pooled popup that either shows an award count or a text tag, plays its tweens and returns
 * itself to the pool in TweenFinish.
 */
using UnityEngine;
using Utility;

public class PopupUIObj :MonoBehaviourPoolBasic
{
    public GameObject awardObj;
    public GameObject tagObj;
    public UILabel awardLabel;
    public UILabel tagDes;
    public UIPlayTween tweens;

    public void InitObj(int awardCount)
    {
        // Each InitObj replays the tweens from the start, since a pooled instance may have played
        // before.
        tweens.Play(true);
        awardObj.SetActive(true);
        tagObj.SetActive(false);
        awardLabel.text = "X" + awardCount.ToString();
    }

    public void InitObj(string str)
    {
        tweens.Play(true);
        awardObj.SetActive(false);
        tagObj.SetActive(true);
        tagDes.text = str;
    }

    public void TweenFinish()
    {
        // Returns this popup to the pool.
        ObjectPoolManager.Instance.Recycle(this);
    }

}
