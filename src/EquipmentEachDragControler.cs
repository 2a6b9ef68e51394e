/*
 * Drags a whole equipment piece by any one of its cells. On start, the drag transform is switched
 * to the parent EquipmentUIObj, and the colliders of all its cells are turned off so they do not
 * count as the drop surface. On release the colliders come back, and a grid point is worked out
 * from the surface. EquipmentControler.DragIn is then asked to place the piece. If that fails the
 * piece snaps back; if it succeeds, EquipmentPanel.SetObjToPoint places it. A drop on an
 * "EquipDestory" surface only sets a flag, which Update acts on later.
 */
using UnityEngine;
using Utility;

public class EquipmentEachDragControler : UIDragDropItem
{
    public EquipmentEachBoxUIObj uiobj;
    /// <summary>
    /// Hides the base member of the same name and reads the cell data from the sibling
    /// EquipmentEachBoxUIObj.
    /// </summary>
    public new EquipmentEachBox info => uiobj.info;
    public EquipmentUIObj equipmentObj;

    public Equipment equipment => equipmentObj.info;

    private Vector3 dragStartVec3;

    bool isdestory;
    protected override void Awake()
    {
        base.Awake();
        uiobj = GetComponent<EquipmentEachBoxUIObj>();
    }

    protected override void OnDragDropStart()
    {
        // The parent must carry an EquipmentUIObj. mTrans is redirected to it so the base drag
        // logic moves the whole piece, not the single cell.
        equipmentObj = transform.parent.GetComponent<EquipmentUIObj>();
        mTrans = equipmentObj.transform;
        // Saved so a rejected drop can restore the piece's local position.
        dragStartVec3 = equipmentObj.transform.localPosition;
        if (!draggedItems.Contains(this)) draggedItems.Add(this);
        if (mDragScrollView != null) mDragScrollView.enabled = false;
        for (int i = 0; i < equipmentObj.objs.Count; i++)
        {
             var  cs = equipmentObj.objs[i].GetComponent<EquipmentEachDragControler>();
            if(cs.mCollider != null) { 
                cs.mCollider.enabled = false;
                }
        }
        mParent = mTrans.parent;
        mRoot = NGUITools.FindInParents<UIRoot>(mParent);
        mGrid = NGUITools.FindInParents<UIGrid>(mParent);
        mTable = NGUITools.FindInParents<UITable>(mParent);
        if (UIDragDropRoot.root != null) mTrans.parent = UIDragDropRoot.root;
        Vector3 localPos = mTrans.localPosition;
        localPos.z = 0f;
        mTrans.localPosition = localPos;
        TweenPosition tweenPosition = GetComponent<TweenPosition>();
        if (tweenPosition != null) tweenPosition.enabled = false;
        SpringPosition springPosition = GetComponent<SpringPosition>();
        if (springPosition != null) springPosition.enabled = false;
        NGUITools.MarkParentAsChanged(mTrans.gameObject);
        if (mTable != null) mTable.repositionNow = true;
        AudioManager.Instance.PlayAudion("dragEquipment");
    }

    protected override void OnDragDropRelease(GameObject surface)
    {
        if (!cloneOnDrag)
        {
            var dragScrollViews = GetComponentsInChildren<UIDragScrollView>();
            foreach (UIDragScrollView item in dragScrollViews)
            {
                item.scrollView = null;
            }
            for (int i = 0; i < equipmentObj.objs.Count; i++)
            {
                var cs = equipmentObj.objs[i].GetComponent<EquipmentEachDragControler>();
                if (cs.mCollider != null)
                {
                    cs.mCollider.enabled = true;
                }
            }
            UIDragDropContainer container = (surface != null) ? NGUITools.FindInParents<UIDragDropContainer>(surface) : null;
            if (container != null)
            {
                mTrans.parent = ((container.reparentTarget != null) ? container.reparentTarget : container.transform);
                Vector3 localPos = mTrans.localPosition;
                localPos.z = 0f;
                mTrans.localPosition = localPos;
            }
            else
            {
                mTrans.parent = mParent;
            }
            mParent = mTrans.parent;
            if (mDragScrollView != null) Invoke("EnableDragScrollView", 0.001f);
            NGUITools.MarkParentAsChanged(gameObject);
            if (mTable != null) mTable.repositionNow = true;
        }
        else NGUITools.Destroy(gameObject);

        // Called after the reparenting, so the base end-of-drag handling sees the restored parent.
        OnDragDropEnd();



        bool iscanseat = false;
        bool isbag = false;

        if (surface != null && surface.CompareTag("EquipDestory"))
        {//删除机制
            // Removal is left to Update; returning here skips all placement logic.
            isdestory = true;
            return;
        }

        var bagBox = (surface != null) ? surface.GetComponent<EmptyBoxUIObj>() : null;
        var eachbox = (surface != null) ? surface.GetComponent<EquipmentEachBoxUIObj>() : null;
        var point = Vector2Int.zero;
        int checkResult = 0;
        if (bagBox != null)
        {
            point = bagBox.point;
            isbag = bagBox.isbag;
        }
        else if (eachbox != null)
        {
            // Dropping on another piece's cell means target = that piece's origin plus the cell's
            // offset. A negative CheckEachBox result skips DragIn, and only a result of 1 means
            // the bag.
            point = eachbox.transform.parent.GetComponent<EquipmentUIObj>().info.point + eachbox.info.pointVec2;
            checkResult = PlayerEntity.instanse.equipmentControler.CheckEachBox(eachbox.info);
            isbag = checkResult == 1;
        }
        if (bagBox != null || eachbox != null)
        {
            if (checkResult >= 0)
            {
                //再校正点
                point -= info.pointVec2;
                // Example: the grabbed cell has offset (1,0) and the target point is (3,2), so the
                // piece's origin goes to (2,2).
                iscanseat = PlayerEntity.instanse.equipmentControler.DragIn(point, equipment, isbag);
            }
        }

        // If the surface is null or has neither component, iscanseat stays false and the piece
        // returns to dragStartVec3.
        if (!iscanseat)
        {
            equipmentObj.transform.localPosition = dragStartVec3;
        }
        else
        {
            BoxMapManager.Instance.equipmentPanel.SetObjToPoint(equipmentObj, isbag);
        }
        AudioManager.Instance.PlayAudion("dragEquipment");
        NGUITools.MarkParentAsChanged(equipmentObj.gameObject);
    }

    protected override void Update()
    {
        base.Update();
        // The flag is cleared first. Then the equipment is removed from the controller and its
        // object is recycled. Last, the panel is told, so it closes the new-equipment popup if
        // this was the pending piece.
        if (isdestory)
        {
            isdestory = false;
            PlayerEntity.instanse.equipmentControler.RemoveEquip(equipment);
            ObjectPoolManager.Instance.Recycle(equipmentObj);
            BoxMapManager.Instance.equipmentPanel.JugNewEquipmentDistory(equipment);
        }
    }

}
