/*
 * Presents a newly reached region and lets the player move there, turn it down or keep it for
 * later. Auto play is paused from OpenPanel until ClosePanel, and the stored callback runs after
 * the panel closes on use or quit.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 新地区灵药玄兵展示页面
/// </summary>
public class NewPlacePanel : MonoBehaviour
{
    public PlaceUIObj newPlaceObj;
    public List<GameObject> btns;

    public float moveTime;
    public AnimationCurve curve;

    PlaceEntity newPlace;//当前地区

    System.Action callback;

    /// <summary>
    /// 打开面板
    /// </summary>
    /// <param name="newPlace">地区信息</param>
    /// <param name="callback">回调函数</param>
    public void OpenPanel(PlaceEntity newPlace, System.Action callback)
    {
        BoxMapManager.Instance.stopAuto = true;
        this.gameObject.SetActive(true);
        this.newPlace = newPlace;
        this.callback = callback;

        this.newPlaceObj.InitUIObj(newPlace);
    }

    public void Use_Click()
    {
        // The place is changed before the callback and the type 4 story, so both see the new
        // region.
        PlayerDateConfig.currData.ChangePlace(newPlace);
        ClosePanel();
        callback();
        StoryPanel.Instance.ShowRandStory(4);
    }

    public void QuitBtn_Click()
    {
        ClosePanel();
        callback();
    }

    public void RetainBtn_Click()
    {
        // Closes without invoking the callback.
        ClosePanel();
    }
    private void ClosePanel()
    {
        BoxMapManager.Instance.stopAuto = false;
        this.gameObject.SetActive(false);
    }
}
