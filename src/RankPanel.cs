/*
 * Opens a ranking list that clears pooled rows, then builds one row per saved record with its rank
 * and game time and lays out the grid.
 */
using System.Collections.Generic;
using UnityEngine;

public class RankPanel : Utility.SingletonMonoBehaviour<RankPanel>
{
    public GameObject rankobj;
    public UIGrid grid;
    public void OpenPanel()
    {
        gameObject.SetActive(true);
        Utility.ObjectPoolManager.Instance.DormantPool(rankobj.name);
        List<SavePlayerData> saveList = GameDateManager.Instance.basicData.saveDataList;
        for (int i = 0; i < saveList.Count; i++)
        {
            var pooled = Utility.ObjectPoolManager.Instance.Acquire(rankobj, grid.transform);
            RankUIObj rankUIObj= pooled.myTran.GetComponent<RankUIObj>();
            // Ranks count down from the end: with three records, index 0 is rank 3 and the last
            // record is rank 1.
            rankUIObj.InitObj(saveList.Count - i,saveList[i].gametime);
            // Adding 1000 gives names of equal length, so alphabetical order matches rank order
            // while ranks stay below 9000.
            rankUIObj.gameObject.name = (1000 + saveList.Count - i).ToString();
        }
        grid.Reposition();
    }
    public void ClosePanel()
    {
        gameObject.SetActive(false);
    }
}
