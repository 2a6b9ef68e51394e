// Stand-in for NGUI's input pieces (EventDelegate, UIEventListener, UIButton, UISlider, UICamera): events arrive as Unity messages (OnClick) or value changes.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

// A callback, or (kept when a prefab is cloned, as NGUI's inspector wiring) a method named on a target.
[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    public bool oneShot;
    [SerializeField] MonoBehaviour mTarget;
    [SerializeField] string mMethodName;
    [NonSerialized] Callback mCallback;

    public EventDelegate(Callback call)
    {
        mCallback = call;
    }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        mTarget = target;
        mMethodName = methodName;
    }

    public void Execute()
    {
        if (mCallback != null) mCallback();
        else if (mTarget != null && !string.IsNullOrEmpty(mMethodName))
            for (Type t = mTarget.GetType(); t != null; t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m == null) continue;
                m.Invoke(mTarget, null);
                return;
            }
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot = false)
    {
        foreach (EventDelegate d in list)
            if (d != null && d.mCallback == callback) return d;
        EventDelegate ed = new EventDelegate(callback) { oneShot = oneShot };
        list.Add(ed);
        return ed;
    }

    public static void Set(List<EventDelegate> list, Callback callback)
    {
        list.Clear();
        list.Add(new EventDelegate(callback));
    }

    // Calls each in order; one-shot delegates are removed once called. The list may change meanwhile.
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        for (int i = 0; i < list.Count;)
        {
            EventDelegate d = list[i];
            if (d != null)
            {
                d.Execute();
                if (i >= list.Count) break;
                if (list[i] != d) continue;
                if (d.oneShot)
                {
                    list.RemoveAt(i);
                    continue;
                }
            }
            ++i;
        }
    }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    public VoidDelegate onClick;

    protected void OnClick()
    {
        if (onClick != null) onClick(gameObject);
    }

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null) listener = go.AddComponent<UIEventListener>();
        return listener;
    }
}

public class UIButton : MonoBehaviour
{
    public bool isEnabled
    {
        get => enabled;
        set => enabled = value;
    }
}

public class UISlider : MonoBehaviour
{
    public Transform thumb;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    float mValue = 1f;

    // A change runs onChange when the slider is active.
    public float value
    {
        get { return mValue; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (mValue == v) return;
            mValue = v;
            if (!enabled || !gameObject.activeInHierarchy) return;
            EventDelegate.Execute(onChange);
        }
    }
}

public class UICamera : MonoBehaviour
{
    // The object under the finger: the host sets it before a drop.
    public static GameObject hoveredObject;
}
