// Stand-in for NGUI's drag and drop (UIDragDropItem, UIDragDropRoot, UIDragDropContainer) and NGUITools: a drag arrives as the OnDragStart / OnDragEnd messages.
using System.Collections.Generic;
using UnityEngine;

public class UIDragDropItem : MonoBehaviour
{
    public static List<UIDragDropItem> draggedItems = new List<UIDragDropItem>();

    public bool cloneOnDrag;
    protected Transform mTrans;
    protected Transform mParent;
    protected Collider mCollider;
    protected UIRoot mRoot;
    protected UIGrid mGrid;
    protected UITable mTable;
    protected UIDragScrollView mDragScrollView;
    protected bool mDragging;

    protected virtual void Awake()
    {
        mTrans = transform;
        mCollider = GetComponent<Collider>();
    }

    protected virtual void Start()
    {
        mDragScrollView = GetComponent<UIDragScrollView>();
    }

    protected virtual void Update()
    {
    }

    protected virtual void OnDragStart()
    {
        if (mDragging) return;
        mDragging = true;
        OnDragDropStart();
    }

    // The drop lands on what is under the finger.
    protected virtual void OnDragEnd()
    {
        if (!mDragging) return;
        mDragging = false;
        OnDragDropRelease(UICamera.hoveredObject);
    }

    // The game's one drag item overrides both without calling them.
    protected virtual void OnDragDropStart()
    {
    }

    protected virtual void OnDragDropRelease(GameObject surface)
    {
    }

    protected virtual void OnDragDropEnd()
    {
        draggedItems.Remove(this);
    }

    protected void EnableDragScrollView()
    {
        if (mDragScrollView != null) mDragScrollView.enabled = true;
    }
}

// Never added by the scene, so root stays null.
public class UIDragDropRoot : MonoBehaviour
{
    public static Transform root;
}

public class UIDragDropContainer : MonoBehaviour
{
    public Transform reparentTarget;
}

public static class NGUITools
{
    public static void MarkParentAsChanged(GameObject go)
    {
    }

    // The T on go or its nearest parent.
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        return go == null ? null : FindInParents<T>(go.transform);
    }

    public static T FindInParents<T>(Transform t) where T : Component
    {
        for (; t != null; t = t.parent)
        {
            T comp = t.GetComponent<T>();
            if (comp != null) return comp;
        }
        return null;
    }

    public static void Destroy(Object obj)
    {
        if (obj == null) return;
        GameObject go = obj as GameObject;
        if (go != null) go.transform.parent = null;
        Object.Destroy(obj);
    }
}
