/*
 * Hosts the equipment grid and the bag grid, with pooled EquipmentUIObj pieces placed by grid
 * point, plus a popup for a newly gained piece. Awake gives every empty cell its point and side.
 * InitPanel rebuilds the pieces from EquipmentControler's two lists. OpenNewEquipmentPanel pauses
 * auto play, shows the new piece at equipPoint and opens the bag. Placing the piece, destroying it
 * or the destroy button all go through CloseNewEquipmentPanel. While a new piece is pending, the
 * bag cannot slide closed.
 */
using System.Collections.Generic;
using UnityEngine;
using Utility;

public class EquipmentPanel : MonoBehaviour
{
    public UIPanel equipmentsPanel;
    public UIPanel bagPanel;
    public UIPanel newequipPanel;
    public UIGrid equipGrid;
    public UIGrid bagGrid;
    public List<EmptyBoxUIObj> equipEmptys;
    public List<EmptyBoxUIObj> bagEmptys;
    public GameObject equipObj;
    public UIPlayTween equipPoint;
    int wx => EquipmentControler.wx;
    int bagwx => EquipmentControler.bagwx;

    bool isOpen;
    public TweenPosition tp;
    Equipment newEquip;
    EquipmentUIObj newEquipObj;
    System.Action callback;
    EquipmentControler equipCtrl => PlayerEntity.instanse.equipmentControler;
    private void Awake()
    {
        for (int i = 0; i < equipEmptys.Count; i++)
        {
            equipEmptys[i].isbag = false;
            // Column is i % wx, and rows count down from the top, so row y 0 is the bottom. For
            // example, with wx 4 and wy 3, i=5 gives (1,1).
            equipEmptys[i].point = new Vector2Int(i % wx, EquipmentControler.wy - 1 - i / wx);
        }
        for (int i = 0; i < bagEmptys.Count; i++)
        {
            bagEmptys[i].isbag = true;
            bagEmptys[i].point = new Vector2Int(i % wx, EquipmentControler.bagwy - 1 - i / bagwx);
        }
    }

    /// <summary>
    /// Grid point times cell size: with cellWidth 100, point (2,1) gives x 200 and y one
    /// cellHeight.
    /// </summary>
    public Vector3 GetLocpoint(Vector2Int point)
    {
        return new Vector3(equipGrid.cellWidth * point.x,
            equipGrid.cellHeight * point.y);
    }

    public void InitPanel()
    {
        // The pool for equipObj is made dormant first; then one piece is acquired for each entry
        // in equipments and in bagEquipments.
        ObjectPoolManager.Instance.DormantPool(equipObj.name);
        for (int i = 0; i < equipCtrl.equipments.Count; i++)
        {
            var piece = (EquipmentUIObj)ObjectPoolManager.Instance.Acquire(equipObj, equipGrid.transform);
            piece.InitObj(equipCtrl.equipments[i]);
            SetObjToPoint(piece, false);
        }
        for (int i = 0; i < equipCtrl.bagEquipments.Count; i++)
        {
            var piece = (EquipmentUIObj)ObjectPoolManager.Instance.Acquire(equipObj, bagGrid.transform);
            piece.InitObj(equipCtrl.bagEquipments[i]);
            SetObjToPoint(piece, true);
        }
        equipPoint.gameObject.SetActive(false);
    }
    public GameObject guideOBJ;
    public void OpenNewEquipmentPanel(Equipment equipment, System.Action callback)
    {
        BoxMapManager.Instance.stopAuto = true;
        // The guide object shows only when both equipment lists are empty.
        guideOBJ.SetActive(PlayerEntity.instanse.equipmentControler.equipments.Count == 0 && PlayerEntity.instanse.equipmentControler.bagEquipments.Count==0);
        this.callback = callback;
        newEquip = equipment;
        newequipPanel.gameObject.SetActive(true);
        equipPoint.gameObject.SetActive(true);
        var obj = (EquipmentUIObj)ObjectPoolManager.Instance.Acquire(equipObj, equipPoint.transform);
        obj.InitObj(equipment);
        obj.transform.localPosition = Vector3.zero;
        equipPoint.Play(true);
        NGUITools.MarkParentAsChanged(obj.gameObject);
        // Both panels are raised while the new piece is being placed, and CloseNewEquipmentPanel
        // sets them back to 4 and 2.
        bagPanel.depth = 6;
        equipmentsPanel.depth = 7;
        BagStageChange(true);

        newEquipObj = obj;
    }

    public void JugNewEquipmentDistory(Equipment eq)
    {
        if (newEquip == eq)
        {
            newEquip = null;
            CloseNewEquipmentPanel();
        }
    }

    /// <summary>
    /// If newEquip is still set, the pending piece is recycled and the callback is not called. The
    /// callback runs only when newEquip is already null, as after placing, deleting or the destroy
    /// button.
    /// </summary>
    public void CloseNewEquipmentPanel()
    {
        BoxMapManager.Instance.stopAuto = false;
        if (newEquip != null)
        {
            ObjectPoolManager.Instance.Recycle(newEquipObj);
            newEquip = null;
        }
        else
        {
            callback?.Invoke();
        }
        bagPanel.depth = 4;
        equipmentsPanel.depth = 2;
        newequipPanel.gameObject.SetActive(false);
        // Runs after newEquip is cleared; otherwise BagStageChange would refuse to close.
        BagStageChange(false);
    }

    public void SetObjToPoint(EquipmentUIObj obj, bool isbag)
    {
        // Placing the pending piece clears newEquip before closing, so the callback runs and the
        // bag is allowed to close.
        if (obj.info == newEquip)
        {
            newEquip = null;
            CloseNewEquipmentPanel();
        }
        obj.transform.parent = isbag ? bagGrid.transform : equipGrid.transform;
        obj.transform.localPosition = GetLocpoint(obj.info.point);
        NGUITools.MarkParentAsChanged(this.gameObject);
    }

    public void BagStageChange(bool isOpen)
    {
        // Close requests are ignored while a new piece is pending; open requests always go
        // through.
        if (!isOpen && newEquip != null)
        {
            return;
        }
        this.isOpen = isOpen;

        tp.enabled = true;

        if (isOpen)
        {
            tp.PlayForward();
        }
        else
        {
            tp.PlayReverse();
        }
    }
    public void BagStageChange_Click()
    {
        BagStageChange(!isOpen);
        AudioManager.Instance.PlayAudion("ui_open");
    }

    public void OnClick_Destory()
    {
        if (newEquip != null)//目前只有新装备需要销毁捏
        {
            ObjectPoolManager.Instance.Recycle(newEquipObj);
            newEquip = null;
        }
        CloseNewEquipmentPanel();
    }
}
