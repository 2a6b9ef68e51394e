using System;
using System.Collections.Generic;

namespace Utility
{
    /// <summary>
    /// Listeners by event. A dispatch calls the listeners present when it starts, in the order
    /// they were added, so listeners may add or remove listeners meanwhile.
    /// </summary>
    public class EventManager : Singleton<EventManager>
    {
        private Dictionary<EventID, List<Action<object[]>>> listeners = new Dictionary<EventID, List<Action<object[]>>>();

        public void AddEventListener(EventID id, Action<object[]> listener)
        {
            if (!listeners.ContainsKey(id))
            {
                listeners.Add(id, new List<Action<object[]>>());
            }
            listeners[id].Add(listener);
        }

        public void RemoveEventListener(EventID id, Action<object[]> listener)
        {
            if (listeners.ContainsKey(id))
            {
                listeners[id].Remove(listener);
            }
        }

        public void DispatchEvent(EventID id, params object[] args)
        {
            if (listeners.ContainsKey(id))
            {
                foreach (Action<object[]> listener in listeners[id].ToArray())
                {
                    listener(args);
                }
            }
        }
    }
}
