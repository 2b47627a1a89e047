using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 定时器：AddTimer(start, interval, handler) 在 start 毫秒后首次回调，之后每 interval 毫秒一次，interval 为 0 只回调一次。
/// Runs on the engine's game time, ticked by its own undying object made on first use.
/// </summary>
public class TimerHeap : MonoBehaviour
{
    class Timer
    {
        public uint id;
        public long due;
        public int interval;
        public Action handler;
    }

    static TimerHeap driver;
    static readonly Dictionary<uint, Timer> timers = new Dictionary<uint, Timer>();
    static readonly PriorityQueue<Timer, (long, uint)> queue = new PriorityQueue<Timer, (long, uint)>();

    static long Now
    {
        get { return (long)Math.Round(Time.time * 1000.0); }
    }

    public static uint AddTimer(uint start, int interval, Action handler)
    {
        if (driver == null)
        {
            GameObject go = new GameObject("TimerHeap");
            go.hideFlags = HideFlags.HideInHierarchy;
            DontDestroyOnLoad(go);
            driver = go.AddComponent<TimerHeap>();
        }
        Timer t = new Timer();
        t.id = ++GlobalDataScript.g_nNextTimerId;
        t.due = Now + start;
        t.interval = interval;
        t.handler = handler;
        timers[t.id] = t;
        queue.Enqueue(t, (t.due, t.id));
        return t.id;
    }

    // 0 或已结束的 id 不做任何事
    public static void DelTimer(uint id)
    {
        timers.Remove(id);
    }

    void Update()
    {
        long now = Now;
        Timer t;
        (long, uint) key;
        while (queue.TryPeek(out t, out key) && key.Item1 <= now)
        {
            queue.Dequeue();
            // 已删除的定时器留在堆里，取出时丢掉
            if (!timers.ContainsKey(t.id))
            {
                continue;
            }
            // Rescheduled before the call, so the handler may delete or replace its own timer.
            if (t.interval > 0)
            {
                t.due += t.interval;
                queue.Enqueue(t, (t.due, t.id));
            }
            else
            {
                timers.Remove(t.id);
            }
            t.handler();
        }
    }

    // 定时器随驱动对象一起结束
    void OnDestroy()
    {
        timers.Clear();
        queue.Clear();
    }
}
