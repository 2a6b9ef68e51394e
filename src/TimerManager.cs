using System;
using System.Collections.Generic;
using UnityEngine;

namespace Utility
{
    /// <summary>
    /// Runs the timers on game time (Time.deltaTime), ticked through StaticUpdater.
    /// </summary>
    public class TimerManager : Singleton<TimerManager>
    {
        private List<Timer> timers = new List<Timer>();

        public TimerManager()
        {
            StaticUpdater.Instance.AddRenderUpdateCallBack(Update);
        }

        public Timer AddTimer(float seconds, Action callBack, Timer.TimerType type = Timer.TimerType.GameTimeUpdate, int count = 1)
        {
            Timer timer = new Timer { seconds = seconds, callBack = callBack, count = count };
            timers.Add(timer);
            return timer;
        }

        public void RemoveTimer(Timer timer)
        {
            if (timer != null)
            {
                timer.count = 0;
                timers.Remove(timer);
            }
        }

        public bool IsContainTimer(Timer timer)
        {
            return timers.Contains(timer);
        }

        /// <summary>
        /// A timer added during a pass waits for the next frame; one that fires its last time
        /// leaves the list before its callback runs.
        /// </summary>
        private void Update()
        {
            foreach (Timer timer in timers.ToArray())
            {
                timer.time += Time.deltaTime;
                while (timer.count > 0 && timer.time >= timer.seconds)
                {
                    timer.time -= timer.seconds;
                    if (--timer.count == 0)
                    {
                        timers.Remove(timer);
                    }
                    timer.callBack();
                }
            }
        }
    }
}
