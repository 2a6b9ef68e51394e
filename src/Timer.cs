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

        internal float seconds;
        internal float time;
        internal int count;
        internal Action callBack;
    }
}
