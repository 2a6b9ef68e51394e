/*
 * Keeps a stack of pooled story labels with the newest on top, pushing older ones down and fading
 * them out. AddLabel does all layout and recycling, while DayPass, ShowRandStory and InitPanel
 * decide what to add. The list is ordered newest first and is the only record of which labels are
 * shown.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Excel2Json;
using Utility;

public class StoryPanel : SingletonMonoBehaviour<StoryPanel>
{
    public Transform rot;
    public GameObject obj;

    public int paddingy = 5;
    public List<UILabel> list;

    public AnimationCurve curve;

    public void InitPanel()
    {
        ObjectPoolManager.Instance.DormantPool(obj.name);
        list.Clear();

        AddLabel(GlobleHelper.ToTimeString(PlayerDateConfig.currData.gametime, true, true), 20);
    }

    public void DayPass()
    {
        // A time stamp every 60 units of game time and a random type 1 story every 33; at 1980
        // both are added.
        if(PlayerDateConfig.currData.gametime % 60 ==0)
        AddLabel(GlobleHelper.ToTimeString(PlayerDateConfig.currData.gametime, true, true), 20) ;
        if (PlayerDateConfig.currData.gametime % 33 == 0)
            ShowRandStory(1);
    }

    public void AddLabel(string message,int size=20)
    {
        UILabel buf = ObjectPoolManager.Instance.Acquire(obj, rot).myTran.GetComponent<UILabel>();
        // Index 0 is always the newest label, and layout and fading below depend on that order.
        list.Insert(0,buf);
        buf.gameObject.transform.localPosition = Vector3.zero;
        buf.fontSize = size;
        buf.text = message;
        TweenAlpha ta = buf.gameObject.GetOrAddComponent<TweenAlpha>();
        ta.from = 0;
        ta.to =1;
        ta.delay = 0.5f;
        ta.duration = 0.5f; //动画持续时间
        ta.animationCurve = curve; //动画曲线
        ta.ResetToBeginning();
        ta.PlayForward(); //播放动画

        // Each label moves to minus the total height and padding of newer labels. With heights of
        // 30 and padding 5, targets are 0, -35 and -70.
        int currheight = 0;
        for (int i = 0; i < list.Count; i++)
        {
            TweenPosition tp = list[i].GetOrAddComponent<TweenPosition>();
            //起始点、终点分别为自身坐标、原点坐标加上下一个label偏移量
            tp.from = list[i].transform.localPosition;
            tp.to = new Vector3(0, -currheight);
            tp.duration = 0.5f; //动画持续时间
            tp.animationCurve = curve; //动画曲线
            tp.ResetToBeginning();
            tp.PlayForward(); //播放动画

            currheight += list[i].height;
            currheight += paddingy;
        }

        TweenAlpha tpi;
        // The first three labels stay opaque; from the fourth on the target alpha is 1 - (i - 2) *
        // 0.2, so 0.8 for index 3 and 0 for index 7.
        for (int i = 3; i < list.Count; i++)
        {
            // A fresh local for each pass, so each timer callback recycles its own label.
            UILabel bufi = list[i];
            tpi = bufi.GetOrAddComponent<TweenAlpha>();
            tpi.from = list[i].alpha;
            tpi.delay =0f;
            tpi.to = 1 - (i - 2) * 0.2f;
            tpi.duration = 0.5f; //动画持续时间
            tpi.animationCurve = curve; //动画曲线

            tpi.ResetToBeginning();
            tpi.PlayForward(); //播放动画
            if (i > 7)
            {
                // Labels past index 7 are recycled and removed after the 0.5 second tweens, not
                // during this loop, so the indices used above stay valid.
                TimerManager.Instance.AddTimer(0.5f, () => { ObjectPoolManager.Instance.Recycle(bufi.GetComponent<IPoolObject>()); list.Remove(bufi); });
            }
        }
    }

    public void ShowRandStory(int type,string adstr=null)
    {
        //依据地图获取池子
        int area = PlayerDateConfig.currData.placeEntity.placeID;

        // Stories that match the type, the current place and an unlocked level.
        List<int> storyIds = new List<int>();
        List<StoryConfig> stories = ConfigDataManager.Instance.GetConfigDataDictionary<StoryConfig>();
        for (int i = 0; i < stories.Count; i++)
        {
            if (stories[i].type == type && area == stories[i].placeId && PlayerEntity.instanse.level >= stories[i].unlockLevel)
            {
                storyIds.Add(stories[i].ID);
            }
        }

        //从池子里随机一条
        string message = "";

        // With no matching story, storyIds[0] throws and is logged, so nothing is shown; a bad
        // format string is handled the same way.
        try
        {
            message = ConfigDataManager.Instance.GetConfigData<StoryConfig>(storyIds[Random.Range(0, storyIds.Count)]).des;
            if (adstr != null)
            {
                message = string.Format(message, adstr);
            }
            AddLabel(message, 20);
        }
        catch (System.Exception e)
        {
            Debug.LogError(e);
        }

    }
}
