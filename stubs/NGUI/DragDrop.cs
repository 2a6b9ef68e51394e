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
        OnDragDropStart();
    }

    // The drop lands on what is under the finger.
    protected virtual void OnDragEnd()
    {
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
    public static T FindInParents<T>(GameObject go) where T : Component => go == null ? null : go.GetComponentInParent<T>();
    public static T FindInParents<T>(Transform t) where T : Component => t == null ? null : t.GetComponentInParent<T>();

    public static void Destroy(Object obj) => Object.Destroy(obj);
}
