/*
 * Builds one equipment piece from pooled cell objects. InitObj recycles the previous cells first,
 * so a reused piece does not collect leftover cells.
 */
using System.Collections.Generic;
using UnityEngine;
using Utility;

public class EquipmentUIObj : MonoBehaviourPoolBasic
{
    public GameObject eachBoxObj;
    public Equipment info;
    public List<EquipmentEachBoxUIObj> objs = new List<EquipmentEachBoxUIObj>();
    public void InitObj(Equipment info)
    {
        this.info = info;
        RemoveObjs();
        for (int i = 0; i < info.list.Count; i++)
        {
            var obj = (EquipmentEachBoxUIObj)ObjectPoolManager.Instance.Acquire(eachBoxObj, transform);
            obj.Init(info.list[i]);
            // Cells sit 103 units apart horizontally and 105 vertically, so offset (2,-1) lands at
            // (206,-105).
            obj.transform.localPosition = new Vector3(103 * info.list[i].pointVec2.x, 105 * info.list[i].pointVec2.y);
            objs.Add(obj);
        }
    }
    public void RemoveObjs()
    {
        foreach (var item in objs)
        {
            ObjectPoolManager.Instance.Recycle(item);
        }
        objs.Clear();
    }
}
