// Stand-in for the TalkingData analytics plugin: logs what it is told; nothing leaves the machine.
using System.Collections.Generic;
using UnityEngine;

public static class TalkingDataPlugin
{
    public static void SessionStarted(string appKey, string channelId)
    {
        Debug.Log("[TalkingData stand-in] SessionStarted " + appKey + " " + channelId);
    }

    public static void TrackEvent(string eventId)
    {
        Debug.Log("[TalkingData stand-in] TrackEvent " + eventId);
    }

    public static void TrackEventWithLabel(string eventId, string label)
    {
        Debug.Log("[TalkingData stand-in] TrackEventWithLabel " + eventId + " " + label);
    }

    public static void TrackEventWithParameters(string eventId, string label, Dictionary<string, object> parameters)
    {
        // Only the count of parameters is logged, not their keys or values.
        Debug.Log("[TalkingData stand-in] TrackEventWithParameters " + eventId + " " + label + " " + parameters.Count);
    }
}
