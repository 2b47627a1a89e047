using System;
using System.Collections.Generic;

/// <summary>
/// Named events: every listener added for a name is called when that name is dispatched.
/// </summary>
public class Dispatcher
{
    private static readonly Dictionary<string, Action> listeners = new Dictionary<string, Action>();

    public static void addEventListener(string type, Action listener)
    {
        Action old;
        listeners.TryGetValue(type, out old);
        listeners[type] = old + listener;
    }

    public static void dispatchEvent(string type)
    {
        Action listener;
        if (listeners.TryGetValue(type, out listener))
        {
            listener();
        }
    }
}
