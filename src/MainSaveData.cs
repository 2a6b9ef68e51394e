/*
 * Records a finished run by adding a SavePlayerData (pass time plus passed talents) to the shared
 * save-data list, re-sorting the list and persisting it. Each record stores the app version as
 * major.minor: version "1.2.3" keeps "1.2" and parses to 1.2 under the invariant culture, so the
 * decimal point is always '.'.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Utility;


public static class MainSaveData
{
    public static List<SavePlayerData> datas => GameDateManager.Instance.basicData.saveDataList;
    /// <summary>
    /// 保存
    /// </summary>
    public static void SaveToLibary()
    {
        datas.Add(new SavePlayerData(PlayerEntity.instanse.passTime));//添加新的通关信息
        // Comparing the second argument with the first sorts by gametime descending, so entries
        // with 5 and 12 end up ordered 12, 5.
        datas.Sort((data, playerData) => { return playerData.gametime.CompareTo(data.gametime); });//排序播放器列表
        GameDateManager.Instance.basicData.SaveSaveDataList();
    }
}
[System.Serializable]
public class SavePlayerData
{
    public ulong gametime = 0;
    public int[] talents;
    public float versionId;
    public SavePlayerData() {
        gametime = 0;
        talents = null;
        versionId = float.Parse(string.Join(".", Application.version.Split('.').Take(2)), System.Globalization.CultureInfo.InvariantCulture);
    }
    public SavePlayerData(ulong passtime)
    {
        gametime = passtime;
        talents = PlayerEntity.instanse.passedTalents.ToArray();
        versionId = float.Parse(string.Join(".", Application.version.Split('.').Take(2)), System.Globalization.CultureInfo.InvariantCulture);
    }
}
