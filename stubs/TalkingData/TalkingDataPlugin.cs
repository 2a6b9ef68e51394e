// Stand-in for the TalkingData analytics plugin: keeps what it is told in Log and logs it; nothing leaves the machine.
using System.Collections.Generic;
using UnityEngine;

public static class TalkingDataPlugin
{
    public static readonly List<string> Log = new List<string>();

    static void Keep(string entry)
    {
        Log.Add(entry);
        Debug.Log("[TalkingData stand-in] " + entry);
    }

    public static void SessionStarted(string appKey, string channelId)
    {
        Keep("SessionStarted " + appKey + " " + channelId);
    }

    public static void TrackEvent(string eventId)
    {
        Keep("TrackEvent " + eventId);
    }

    public static void TrackEventWithLabel(string eventId, string label)
    {
        Keep("TrackEventWithLabel " + eventId + " " + label);
    }

    public static void TrackEventWithParameters(string eventId, string label, Dictionary<string, object> parameters)
    {
        List<string> pairs = new List<string>();
        if (parameters != null)
            foreach (KeyValuePair<string, object> p in parameters) pairs.Add(p.Key + "=" + p.Value);
        Keep("TrackEventWithParameters " + eventId + " " + label + " {" + string.Join(",", pairs) + "}");
    }
}
