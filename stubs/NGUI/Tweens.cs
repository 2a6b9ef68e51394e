// Stand-in for NGUI's tweens (UITweener, TweenPosition, TweenScale, TweenAlpha, UIPlayTween; SpringPosition is only looked up): the tweens move their values each frame.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public AnimationCurve animationCurve;
    public float delay;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    bool mStarted;
    bool mForward = true;
    float mFactor;
    float mWait;

    // After the delay the factor runs 0..1 (or back) over duration; past the end it stops and calls onFinished.
    protected void Update()
    {
        float dt = Time.deltaTime;
        if (!mStarted)
        {
            dt = 0f;
            mStarted = true;
            mWait = delay;
        }
        if (mWait > 0f)
        {
            mWait -= dt;
            if (mWait > 0f) return;
        }
        float step = duration > 0f ? dt / duration : 1f;
        mFactor += mForward ? step : -step;
        if (duration > 0f && mFactor >= 0f && mFactor <= 1f)
        {
            Sample(mFactor, false);
            return;
        }
        mFactor = Mathf.Clamp01(mFactor);
        Sample(mFactor, true);
        enabled = false;
        List<EventDelegate> list = onFinished;
        onFinished = new List<EventDelegate>();
        EventDelegate.Execute(list);
        foreach (EventDelegate d in list)
            if (d != null && !onFinished.Contains(d)) onFinished.Add(d);
    }

    void Sample(float factor, bool isFinished)
    {
        OnUpdate(animationCurve != null ? animationCurve.Evaluate(factor) : factor, isFinished);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    public void Play(bool forward = true)
    {
        mForward = forward;
        if (!enabled)
        {
            enabled = true;
            mStarted = false;
        }
        Update();
    }

    public void PlayForward()
    {
        Play(true);
    }

    public void PlayReverse()
    {
        Play(false);
    }

    // Back to the start of the current direction; the delay is waited again.
    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = mForward ? 0f : 1f;
        Sample(mFactor, false);
    }

    public void SetOnFinished(EventDelegate.Callback del)
    {
        EventDelegate.Set(onFinished, del);
    }

    public EventDelegate AddOnFinished(EventDelegate.Callback del)
    {
        return EventDelegate.Add(onFinished, del);
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        transform.localPosition = from * (1f - factor) + to * factor;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        transform.localScale = from * (1f - factor) + to * factor;
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;
    UIWidget mRect;

    // Fades the widget on its object, else the first one below it.
    protected override void OnUpdate(float factor, bool isFinished)
    {
        if (mRect == null) mRect = GetComponent<UIWidget>();
        if (mRect == null) mRect = GetComponentInChildren<UIWidget>();
        if (mRect != null) mRect.alpha = Mathf.Lerp(from, to, factor);
    }
}

public class UIPlayTween : MonoBehaviour
{
    public bool resetOnPlay;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    int mActive;

    // Plays the tweens on this object (NGUI's default target); onFinished runs when all have ended.
    public void Play(bool forward)
    {
        UITweener[] tweens = gameObject.GetComponents<UITweener>();
        mActive = tweens.Length;
        foreach (UITweener tw in tweens)
        {
            EventDelegate.Add(tw.onFinished, OnTweenFinished, true);
            if (resetOnPlay)
            {
                tw.Play(forward);
                tw.ResetToBeginning();
            }
            tw.Play(forward);
        }
    }

    void OnTweenFinished()
    {
        if (--mActive == 0) EventDelegate.Execute(onFinished);
    }
}

// Never added by the scene: the drag code only looks it up to switch it off.
public class SpringPosition : MonoBehaviour
{
}
