// Stand-in for the Bugly crash reporter: keeps what it is told in Log and logs it; nothing leaves the machine.
using System.Collections.Generic;
using UnityEngine;

public static class BuglyAgent
{
    public static readonly List<string> Log = new List<string>();

    static void Keep(string entry)
    {
        Log.Add(entry);
        Debug.Log("[Bugly stand-in] " + entry);
    }

    public static void InitWithAppId(string appId)
    {
        Keep("InitWithAppId " + appId);
    }

    public static void EnableExceptionHandler()
    {
        Keep("EnableExceptionHandler");
    }
}
