/*
 * Keeps the player's level, experience, five element talents and law equipment as serializable
 * save data. AddExp carries leftover experience through as many level-ups as it covers, each one
 * resetting the current LuesData and raising PlayerLevelUp; reaching level 12 copies the talents
 * and saves to the library. DayPass counts days only below level 12.
 */
using System.Collections.Generic;
using Utility;

/// <summary>
/// 玩家：境界、经验、元素认知（天赋）与法则
/// </summary>
[System.Serializable]
public class PlayerEntity
{
    //成神的境界
    const int GODLEVEL = 12;

    public int level;
    public ulong exp;
    public ulong maxExp = GetMaxExp(0);
    //五行认知，下标 = 元素 id - 1
    public int[] talents = new int[] { 1, 1, 1, 1, 1 };
    //成神所用天数
    public ulong passTime;
    //成神时的认知
    public List<int> passedTalents = new List<int>();
    public EquipmentControler equipmentControler = new EquipmentControler();

    /// <summary>
    /// 当前存档的玩家
    /// </summary>
    public static PlayerEntity instanse
    {
        get
        {
            return PlayerDateConfig.currData.playerEntity;
        }
    }

    /// <summary>
    /// 升到下一境界所需经验：10 * (level + 1)^3，即 10, 80, 270, 640 ...
    /// </summary>
    static ulong GetMaxExp(int level)
    {
        ulong l = (ulong)(level + 1);
        return 10 * l * l * l;
    }

    public int GetTalent(int id)
    {
        // Ids run from 1, so id 1 reads talents[0].
        return talents[id - 1];
    }

    public void AddExp(int add)
    {
        exp += (ulong)add;
        // Example from level 0 with maxExp 10: AddExp(100) leaves 90 at level 1 (max 80), then 10
        // at level 2 (max 270).
        while (exp >= maxExp)
        {
            exp -= maxExp;
            level++;
            maxExp = GetMaxExp(level);
            PlayerDateConfig.currData.luesData = new LuesData(level);
            if (level == GODLEVEL)
            {
                passedTalents = new List<int>(talents);
                MainSaveData.SaveToLibary();
            }
            EventManager.Instance.DispatchEvent(EventID.PlayerLevelUp);
        }
    }

    public void AddTalent(int[] adds)
    {
        for (int i = 0; i < talents.Length; i++)
        {
            talents[i] += adds[i];
        }
        EventManager.Instance.DispatchEvent(EventID.PlayerUseElixir);
    }

    public void DayPass()
    {
        if (level < GODLEVEL)
        {
            passTime++;
        }
    }
}
