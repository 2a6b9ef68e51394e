// Stand-in for NGUI's tweens (UITweener, TweenPosition, TweenScale, TweenAlpha, UIPlayTween, SpringPosition): they move their values each frame.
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
            if (d != null && !d.oneShot && !onFinished.Contains(d)) onFinished.Add(d);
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
    UIRect mRect;

    // Fades the widget or panel on its object, else the first one below it.
    protected override void OnUpdate(float factor, bool isFinished)
    {
        if (mRect == null) mRect = GetComponent<UIRect>();
        if (mRect == null) mRect = GetComponentInChildren<UIRect>();
        if (mRect != null) mRect.alpha = Mathf.Lerp(from, to, factor);
    }
}

public class UIPlayTween : MonoBehaviour
{
    public GameObject tweenTarget;
    public bool includeChildren;
    public bool resetOnPlay;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    int mActive;

    // Plays the active tweens on the target (default: this object); onFinished runs when all have ended.
    public void Play(bool forward)
    {
        GameObject go = tweenTarget != null ? tweenTarget : gameObject;
        UITweener[] tweens = includeChildren ? go.GetComponentsInChildren<UITweener>() : go.GetComponents<UITweener>();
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

public class SpringPosition : MonoBehaviour
{
    public Vector3 target = Vector3.zero;
    public float strength = 10f;

    // Eases localPosition toward target; stops there.
    protected void Update()
    {
        float k = 1f - Mathf.Exp(-strength * Mathf.Min(Time.deltaTime, 1f));
        transform.localPosition = Vector3.Lerp(transform.localPosition, target, k);
        if ((target - transform.localPosition).sqrMagnitude < 0.0001f)
        {
            transform.localPosition = target;
            enabled = false;
        }
    }
}
