using System;

namespace Utility
{
    /// <summary>
    /// Fires callBack every seconds of game time, count times.
    /// </summary>
    public class Timer
    {
        public enum TimerType
        {
            GameTimeUpdate
        }

        public float seconds;
        public float time;
        public int count;
        public Action callBack;
    }
}
