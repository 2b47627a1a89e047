/*
 * Drives the engine clock in fixed steps and checks when timer callbacks fire. It covers a Lua
 * timer made through the LuaHelper bridge and TimeClock clocks that are unnamed, named, paused,
 * reset, cancelled or looped.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class TimerTests : GameTest
{
    [Fact]
    public void LuaTimerFirstRunsAfterStartThenEveryIntervalUntilDeleted()
    {
        // AddTimeHeap(500, 1000, f) is expected to fire at about 0.5 s and then once a second.
        // That gives nothing by 0.4 s, one call by 0.6 s, three by 2.6 s (0.5, 1.5, 2.5) and no
        // more after DelTimer.
        var lua = StartLua("Main", "n = 0 id = CS.LuaHelper.AddTimeHeap(500, 1000, function() n = n + 1 end) " +
            "function stop() CS.LuaHelper.DelTimer(id) end");
        EngineHost.Run(0.4f);
        Assert.Equal(0, lua.GetLuaVariable<int>("n"));
        EngineHost.Run(0.2f);
        Assert.Equal(1, lua.GetLuaVariable<int>("n"));
        EngineHost.Run(2f);
        Assert.Equal(3, lua.GetLuaVariable<int>("n"));
        lua.CallFunction("stop");
        EngineHost.Run(3f);
        Assert.Equal(3, lua.GetLuaVariable<int>("n"));
    }

    [Fact]
    public void ClocksEndOnTimeAndCanBePausedResetAndCancelled()
    {
        var clock = new GameObject("GameMain").AddComponent<TimeClock>();
        string ends = "";
        // A zero-length clock runs its end callback inside New, before any frame.
        clock.New(0f, () => ends += "0");
        Assert.Equal("0", ends);
        clock.New(0.5f, () => ends += "u");
        clock.New("a", 1f, () => ends += "a");
        // Reusing the live name "a" adds nothing: "dup" never fires and "a" still has 0.4 s left
        // after 0.6 s.
        clock.New("a", 0.2f, () => ends += "dup");
        clock.New("b", 1f, () => ends += "b");
        clock.New("c", 1f, () => ends += "c");
        EngineHost.Run(0.6f);
        Assert.Equal("0u", ends);
        Assert.Equal(0.4f, clock.GetRemainTime("a"), 0.02f);

        Assert.True(clock.Cancel("b"));
        // Cancel returns false for an unknown name and runs the end callback only when its second
        // argument is true, so "c" appears in the log and "b" does not.
        Assert.True(clock.Cancel("c", true));
        Assert.False(clock.Cancel("x"));
        Assert.Equal("0uc", ends);
        clock.Pause("a");
        EngineHost.Run(1f);
        Assert.Equal("0uc", ends);
        Assert.False(clock.Contains("b"));
        clock.Continue("a");
        // A reset with 0 gives the clock its full 1 s again.
        clock.ResetTime("a", 0f);
        Assert.Equal(1f, clock.GetRemainTime("a"));
        EngineHost.Run(0.9f);
        Assert.Equal("0uc", ends);
        EngineHost.Run(0.2f);
        Assert.Equal("0uca", ends);
    }

    [Fact]
    public void LoopClockCallsBackWithItsCountThenEnds()
    {
        var clock = new GameObject("GameMain").AddComponent<TimeClock>();
        string calls = "";
        // With a count of 3, the loop callback gets 1 and 2, then the end callback runs and the
        // clock is removed.
        clock.New("loop", 0.1f, () => calls += "end", true, n => calls += n + ",", 3, 0.05f);
        EngineHost.Run(5f);
        Assert.Equal("1,2,end", calls);
        Assert.False(clock.Contains("loop"));

        // A trigger longer than the loop time: after the trigger it calls back every loop time.
        string ticks = "";
        // With count 0 and no end callback, every loop call passes 0; three of them land within
        // 6.5 s.
        clock.New("every", 3f, null, true, n => ticks += n, 0, 1f);
        EngineHost.Run(6.5f);
        Assert.Equal("000", ticks);
    }
}
