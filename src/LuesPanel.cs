/*
 * Shows the element-insight gains for one realm breakthrough and lets the player reroll them or
 * triple one of them before confirming. OpenPanel zeroes the five boxes, picks a tip and starts
 * Move, which counts the boxes up from what they show to data.values. Click_Reroll and the
 * tripling path in Click_Double both change data and then call Refresh, which restarts that
 * animation from the values on screen. Click_Comfirm applies data.values to the player, writes a
 * story line, sets data.level to -1 and saves. Reroll count and the isDouble flag live in the
 * shared LuesData, so they persist with the save.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Utility;
using Excel2Json;
using System.Linq;

public class LuesPanel : MonoBehaviour
{
    public UILabel des;
    public UILabel maxValueLabel;
    public List<BoxUIObj> objs;
    public List<GameObject> doubleBtns;
    public UIButton rerollBtn;
    public UILabel rerollLabel;

    /// <summary>
    /// Sum of the final values, stored when an animation finishes.
    /// </summary>
    private int oldmaxValue;
    /// <summary>
    /// Start value of each box for the running animation; OpenPanel sizes it for five boxes.
    /// </summary>
    private int[] oldValue;

    public float moveTime;
    public AnimationCurve movecurve;

    private bool isNeedRefresh;

    /// <summary>
    /// Reads the live save data on every access, so it follows whichever save is current.
    /// </summary>
    LuesData data => PlayerDateConfig.currData.luesData;

    /// <summary>
    /// Indexed by data.level - 1 for the first levels; the last two entries are never chosen by the
    /// random pick in OpenPanel.
    /// </summary>
    string[] desstrs = new string[]{
        "tips:提升元素认知能让你吸收对应灵气时获得更多的经验",
        "tips:元素认知的提升主要靠境界提升或者吸收灵草",
        "tips:消除方块，吸收灵草，收集法则，查看地图也会增长一定的游戏时间",
        "tips:胡乱的使用法则，有时候可能会让你感到更加的糟糕",
        "tips:退出游戏前，先回到主界面，可以让你的存档更加的安全哦~",
        "tips:观看一段广告，不仅能获得不少收益也是给与作者的一份鼓励。\n求求了T T",
        "tips:灰色的法则并不是没有用处哦",
        "tips:并不是越稀有的法则就是越好的",
        "tips:手按疼了吗，要不休息一下？",
        "tips:当你所在地区的法则和灵草都没有的时候，作者还是建议你可以换个地方",
        "tips:距离成神只差最后一步",
        "恭喜你达成《成神》的通关成就"
    };

    public void OpenPanel()
    {
        
        // Automatic play stays paused until Click_Comfirm clears the flag.
        BoxMapManager.Instance.stopAuto = true;
        AudioManager.Instance.PlayAudion("ding");
        isNeedRefresh = false;
        gameObject.SetActive(true);
        // Every box starts at zero, so the first Move counts up from 0 to the rolled values.
        oldValue = new int[5];
        for (int i = 0; i < objs.Count; i++)
        {
            objs[i].SetType(i + 1);
            objs[i].value = oldValue[i];
        }

        // Early levels get their own tip. Past the table, an even level shows the ad hint while
        // either ad award is unclaimed; otherwise Random.Range with an exclusive upper bound picks
        // an index from 0 to Length - 3, leaving out the last two entries.
        if (data.level - 1 < desstrs.Length)
            des.text = desstrs[data.level - 1];
        else if ((!PlayerBasicData.instance.ADAward1 && data.level % 2 == 0) || (!PlayerBasicData.instance.ADAward2 && data.level % 2 == 0))
            des.text = "tips:累计观看一定次数广告有意外惊喜哦~";
        else
            des.text = desstrs[UnityEngine.Random.Range(0, desstrs.Length - 2)];
        RefreshRerollBtn();
        StartCoroutine(Move());
    }

    private void RefreshRerollBtn()
    {
        // Rerolls are locked once a value has been tripled, so the tripled result cannot be rolled
        // away.
        rerollBtn.isEnabled = !data.isDouble && data.rerollCount > 0;
        rerollLabel.text = $"重新随机({data.rerollCount}/{LuesData.MAXREROLL})";
    }

    /// <summary>
    /// Interpolates every box from its shown value to data.values along movecurve over moveTime.
    /// The int cast truncates: from 0 toward 10 with a curve value of 0.55, the box shows 5.
    /// </summary>
    public IEnumerator Move()
    {
        for (int i = 0; i < objs.Count; i++)
        {
            // Starts from whatever is shown, so a restart after a reroll continues from the partly
            // animated numbers.
            oldValue[i] = objs[i].value;
            // Triple buttons stay hidden while numbers are moving.
            doubleBtns[i].SetActive(false);
        }
        float t = 0;
        int allvalue = 0;
        while (true)
        {
            t += Time.deltaTime;
            if (t > moveTime)
            {
                oldValue = data.values.ToArray();
                allvalue = 0;
                for (int i = 0; i < objs.Count; i++)
                {
                    objs[i].value = oldValue[i];
                    allvalue += oldValue[i];
                    // After the animation, a value above 5 offers the triple button, unless one
                    // value has already been tripled.
                    if(!data.isDouble && objs[i].value > 5)
                    {
                        doubleBtns[i].SetActive(true);
                    }
                }
                oldmaxValue = allvalue;
                maxValueLabel.text = string.Format("共提升元素认知:{0}点",allvalue);
                break;
            }
            allvalue = 0;
            for (int i = 0; i < objs.Count; i++)
            {
                objs[i].value = oldValue[i] + (int)((data.values[i] - oldValue[i]) * movecurve.Evaluate(t / moveTime));
                allvalue += objs[i].value;
            }
            maxValueLabel.text = string.Format("共提升元素认知:{0}点", allvalue);

            yield return 0;
        }
    }

    public void Click_Reroll()
    {
        // Repeats the button's own condition, so a stale click cannot spend a reroll that is not
        // allowed.
        if (!data.isDouble && data.rerollCount > 0)
        {
            data.rerollCount--;
            data.Reroll();
            Refresh();
            PlayerDateConfig.currData.Save();
        }
    }

    private void Refresh()
    {
        // Stops the running Move first, so two copies never write oldValue and the boxes at once.
        StopAllCoroutines();
        StartCoroutine(Move());
        RefreshRerollBtn();
    }

    /// <summary>
    /// Asks for confirmation, then shows a rewarded ad; only the ad's success callback triples
    /// values[i], for example 6 becomes 18, and sets isDouble. An ad error is shown as a popup and
    /// changes nothing.
    /// </summary>
    void Click_Double(int i)
    {
        PopupPanel.Instance.ShowPopupMassage(
           "每次境界提升只有一次三倍机会，是否观看广告",
           () =>
           {
               SDKManager.Instance.ShowRewardAd(
               () => { data.isDouble = true;data.values[i] = data.values[i] * 3; Refresh(); },
                (s) =>{PopupPanel.Instance.ShowPopup(s);}, SDKManager.AD_Double);
           },
           () => { }, "确定", "等会");

    }
    public void Click_Double0()
    {
        Click_Double(0);
    }
    public void Click_Double1()
    {
        Click_Double(1);

    }
    public void Click_Double2()
    {
        Click_Double(2);

    }
    public void Click_Double3()
    {
        Click_Double(3);

    }
    public void Click_Double4()
    {
        Click_Double(4);

    }

    public void Click_Comfirm()
    {
        gameObject.SetActive(false);
        // The talents are added before level is set to -1 and the data is saved.
        PlayerEntity.instanse.AddTalent(data.values);
        string str = "";
        for (int i = 0; i < data.values.Length; i++)
        {
            // One "name value↑" part per element; GetTalentStr takes the 1-based type.
            str += GlobleHelper.GetTalentStr(i + 1) +" "+data.values[i]+ "↑  ";
        }
        StoryPanel.Instance.AddLabel("元素认知提升: " + str, 20);
        PlayerDateConfig.currData.luesData.level = -1;
        PlayerDateConfig.currData.Save();
        BoxMapManager.Instance.stopAuto = false;
    }
}
