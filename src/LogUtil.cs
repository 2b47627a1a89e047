/*
 * Sends debug and error messages to Unity's log at the matching severity.
 */
using UnityEngine;

public class LogUtil
{
    public static void debug(object message)
    {
        Debug.Log(message);
    }

    public static void error(object message)
    {
        Debug.LogError(message);
    }
}
