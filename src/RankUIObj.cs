/*
 * Fills one pooled ranking row with its rank and a formatted time.
 */
using UnityEngine;
using Excel2Json;
using Utility;

public class RankUIObj : MonoBehaviourPoolBasic
{
    public UILabel ranklabel;
    public UILabel timeLabel;

    public void InitObj(int rankid, ulong time)
    {
        ranklabel.text = rankid.ToString();
        timeLabel.text = GlobleHelper.ToTimeString(time, true, true);
    }
}
