// Stand-in for the Bugly crash reporter: logs what it is told; nothing leaves the machine.
using UnityEngine;

public static class BuglyAgent
{
    public static void InitWithAppId(string appId)
    {
        Debug.Log("[Bugly stand-in] InitWithAppId " + appId);
    }

    public static void EnableExceptionHandler()
    {
        Debug.Log("[Bugly stand-in] EnableExceptionHandler");
    }
}
