/*
 * Calls one callback when every tween added to the group has finished. AddTween attaches a
 * one-shot finish handler to each tween on an active object and tracks it. Each handler removes
 * itself, and the one that empties the list fires the callback. Start fires it at once if no tween
 * was tracked.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TweenGroup
{
    private Action callBack;

    public TweenGroup(Action callBack)
    {
        this.callBack = callBack;

    }


    List<EventDelegate> eventDelegate = new List<EventDelegate>();


    public void AddTween(UITweener uiTween)
    {
        // Tweens on inactive objects are not tracked, so they never hold back the callback.
        if (uiTween.gameObject.activeInHierarchy == false)
            return;
        EventDelegate eventDele = null;
        eventDele = uiTween.AddOnFinished(() => {
            // Only a delegate still tracked counts, so a handler that runs again cannot fire the
            // callback a second time.
            if (eventDelegate.Contains(eventDele))
            {
                eventDelegate.Remove(eventDele);

                if (eventDelegate.Count <= 0)
                {
                    if (callBack != null)
                        callBack();
                }
            }

        });
        eventDele.oneShot = true;
        eventDelegate.Add(eventDele);

    }

    public void Start()
    {

        if (eventDelegate.Count <= 0)
        {

            if (callBack != null)
                callBack();
        }



    }

}
