/*
 * Game-facing view of the player's progress. Most properties forward to the PlayerBasicData held
 * by GameDateManager, so reads and writes here change the persisted objects directly. DayPass
 * advances time, ticks the player and every box, raises TimePass, and does a full save every 30
 * days. ChangePlace swaps the map place and drops enemy boxes.
 */
using System.Collections.Generic;
using UnityEngine;
using Utility;

/// <summary>
/// 玩家数据
/// </summary>
public class PlayerDateConfig
{
    public int gold;
    public static PlayerDateConfig currData => GameDateManager.Instance.currPlayerDate;
    public static PlayerBasicData saveData => GameDateManager.Instance.basicData;
    /// <summary>
    /// 游戏时间
    /// </summary>
    public ulong gametime
    {
        get { return saveData.gametime; }
        set { saveData.gametime = value; }
    }
    /// <summary>
    /// 玩家属性
    /// </summary>
    public PlayerEntity playerEntity
    {
        get { return saveData.playerEntity; }
    }
    /// <summary>
    /// 玩家地点
    /// </summary>
    public PlaceEntity placeEntity
    {
        get { return saveData.placeEntity; }
        set { saveData.placeEntity = value; }
    }
    /// <summary>
    /// 宝箱列表
    /// </summary>
    public List<BoxEntity> boxList
    {
        get { return saveData.boxList; }
    }
    public LuesData luesData
    {
        get { return saveData.luesData; }
        set { saveData.luesData = value; }
    }

    public int ADCount = 5;
    /// <summary>
    /// 重置信息
    /// </summary>
    public  void Init()
    {
        saveData.CleanWorld();
    }

    /// <summary>
    /// 经过一天
    /// </summary>
    public void DayPass()
    {
        // Goes through saveData.gametime, so the new day count is stored at once even on days
        // without a full save.
        gametime++;
        playerEntity.DayPass();
        for (int i = 0; i < boxList.Count; i++)
        {
            boxList[i].Exe();
        }
        EventManager.Instance.DispatchEvent(EventID.TimePass);
        // Fires on days 30, 60, 90 and so on; other changes to the slot objects wait until then or
        // until an explicit Save.
        if (gametime % 30 == 0)
        {
            Save();
        }
    }
    /// <summary>
    /// 改变地点
    /// </summary>
    /// <param name="place"></param>
    public void ChangePlace(PlaceEntity place)
    {
        placeEntity = place;
        // Enemy boxes are collected first and removed afterwards, because removing them inside the
        // index loop would shift later elements and skip some.
        List<BoxEntity> deleteBoxList = new List<BoxEntity>();
        for (int i = 0; i < boxList.Count; i++)
        {
            if (boxList[i].type == BoxType.Enemy)
            {
                deleteBoxList.Add(boxList[i]);
            }
        }
        for (int i = 0; i < deleteBoxList.Count; i++)
        {
            boxList.Remove(deleteBoxList[i]);
        }
        EventManager.Instance.DispatchEvent(EventID.PlaceAlter);
    }
    /// <summary>
    /// 获取第几天的宝箱
    /// </summary>
    /// <returns></returns>
    public int GetBoxCount(int x)
    {
        // Counts boxes whose x equals the argument; an empty list gives 0.
        int count = 0;
        foreach (var box in boxList)
        {
            if (box.x == x)
            {
                count++;
            }
        }
        return count;
    }
    /// <summary>
    /// 保存
    /// </summary>
    public void Save()
    {
        saveData.Save();
    }
}
