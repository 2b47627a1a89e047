using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs work queued from any thread on the main thread, in the next Update of one hidden Loom object.
/// </summary>
public class Loom : MonoBehaviour
{
    private static Loom current;
    private static readonly List<Action> queue = new List<Action>();

    public static void Initialize()
    {
        // Unity's null check: a destroyed Loom is made again.
        if (current != null)
        {
            return;
        }
        GameObject go = new GameObject("Loom");
        go.hideFlags = HideFlags.HideInHierarchy;
        DontDestroyOnLoad(go);
        current = go.AddComponent<Loom>();
    }

    public static void QueueOnMainThread(Action action)
    {
        lock (queue)
        {
            queue.Add(action);
        }
    }

    void Update()
    {
        Action[] actions;
        lock (queue)
        {
            actions = queue.ToArray();
            queue.Clear();
        }
        foreach (Action action in actions)
        {
            action();
        }
    }
}
