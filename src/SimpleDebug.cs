/*
 * Sends messages to Unity's console, and does nothing while the static isEnable flag is false.
 */
using UnityEngine;
public class SimpleDebug
{

    public static bool isEnable = true;


    public static void Log(string msg)
    {
        if (isEnable == false)
            return;
        Debug.Log(msg);
    }

    public static void Log(string msg, params object[] data)
    {
        if (isEnable == false)
            return;
        // data fills msg's {0}-style placeholders through string.Format.
        Debug.Log(string.Format(msg, data));
    }


}
