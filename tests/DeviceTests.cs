/*
 * Checks rewarded ads and the Android bridges with Lua running the LoginTests scripts. Play calls
 * the Lua GameHelper.Play with a position, and each rewarded close adds that position to the
 * string GameHelper.rewards, so rewards for 1, then 2 and 3, read "123". The constructor clears
 * TopOnManager's static listener field and the ad SDK singleton's ready set through reflection.
 * Dispose restores the SDK's two static switches, closeWithReward and failLoads, which some tests
 * change. Java calls are answered with AndroidJavaObject.SetAnswer and recorded in
 * AndroidJavaObject.Calls, and Focus sends OnApplicationFocus to every object.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UpArpuAds.Api;
using UpArpuAds.Birdge;
using Xunit;

/// <summary>
/// Rewarded ads (TopOnManager on the ad SDK stand-in) and the Android bridges (AndroidManager,
/// AndroidUnityTools, the UpArpu Java proxies), with Lua started as GameMain starts it.
/// </summary>
public class DeviceTests : GameTest
{
    /// <summary>
    /// Position 1 maps to the Merit placement, as LoadVideoFile(1) and Play(1) show in the tests
    /// below.
    /// </summary>
    const string Merit = "YOUR_PLACEMENT_ID_MERIT", Speed = "YOUR_PLACEMENT_ID_SPEED", Gift = "YOUR_PLACEMENT_ID_GIFT";

    public DeviceTests()
    {
        // The ad SDK and the manager's static guard live as long as the process: each test is a new app.
        typeof(TopOnManager).GetField("callbackListener", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        ((HashSet<string>)typeof(UpArpuRewardedVideo).GetField("ready", BindingFlags.NonPublic | BindingFlags.Instance)
            .GetValue(UpArpuRewardedVideo.Instance)).Clear();
    }

    public override void Dispose()
    {
        UpArpuRewardedVideo.closeWithReward = true;
        UpArpuRewardedVideo.failLoads = false;
        base.Dispose();
    }

    static void Play(int pos)
    {
        LuaManager.Instance.CallFunction("GameHelper.Play", pos);
    }

    static void Focus(bool focus)
    {
        EngineHost.SendMessageToAll("OnApplicationFocus", focus);
    }

    static bool Ready(string unit)
    {
        return UpArpuRewardedVideo.Instance.hasAdReady(unit);
    }

    [Fact]
    public void AdsInitPreloadAndRewardedClosesTellLuaThePlacement()
    {
        // Adding TopOnManager initialises the SDK and preloads all three placements within one
        // second, logging one init line for each of them.
        StartLua(LoginTests.Scripts).gameObject.AddComponent<TopOnManager>();
        Assert.True(EngineHost.RunUntil(() => Ready(Merit) && Ready(Speed) && Ready(Gift), 1f));
        Assert.Equal(3, Debug.Logged.Count(l => l.Contains("广告位初始化完成")));

        Play(1);
        Assert.True(Logged("有可展示广告直接播放"));
        // AdSeconds is how long an ad plays; the extra 0.1 s lets the close callback reach Lua.
        EngineHost.Run(UpArpuRewardedVideo.AdSeconds + 0.1f);
        Assert.Equal("1", Lua<string>("GameHelper.rewards"));
        // Two plays asked for before any close both pay out, in the order they were asked.
        Play(2);
        Play(3);
        EngineHost.Run(UpArpuRewardedVideo.AdSeconds + 0.1f);
        Assert.Equal("123", Lua<string>("GameHelper.rewards"));
    }

    [Fact]
    public void AnAdNotYetLoadedLoadsThenPlays()
    {
        StartLua(LoginTests.Scripts).gameObject.AddComponent<TopOnManager>();
        // The play comes before any preload has finished, so it takes the load-first branch and
        // plays once the load completes.
        Play(2);
        Assert.True(Logged("没有可展示广告需要加载"));
        EngineHost.Run(UpArpuRewardedVideo.AdSeconds + 0.1f);
        Assert.Equal("2", Lua<string>("GameHelper.rewards"));
    }

    [Fact]
    public void AFailedLoadCanBeAskedAgainAndAPlayWaitsForItsOwnPlacement()
    {
        // With loads failing from the start, the first preload of Merit fails and logs; reloading
        // Merit by position while Play(2) waits still rewards 2, not 1.
        UpArpuRewardedVideo.failLoads = true;
        var ads = StartLua(LoginTests.Scripts).gameObject.AddComponent<TopOnManager>();
        EngineHost.Run(0.1f);
        Assert.True(Logged(Merit + "加载失败"));
        UpArpuRewardedVideo.failLoads = false;
        ads.LoadVideoFile(1);
        Play(2);
        EngineHost.Run(UpArpuRewardedVideo.AdSeconds + 0.1f);
        Assert.True(Ready(Merit));
        Assert.Equal("2", Lua<string>("GameHelper.rewards"));
    }

    [Fact]
    public void PlayStartReloadsFocusAndPauseReachTheSdkOnlyWhilePlayingAndNoRewardNoCall()
    {
        // Closes bring no reward, so rewards stays empty and Lua's callback is never called.
        UpArpuRewardedVideo.closeWithReward = false;
        StartLua(LoginTests.Scripts).gameObject.AddComponent<TopOnManager>();
        EngineHost.Run(0.1f);
        // A pause before any ad plays is not passed on to the SDK.
        EngineHost.SendMessageToAll("OnApplicationPause", true);
        Assert.False(Logged("UpArpu: app pause"));

        Play(1);
        // Starting a play uses up Merit's loaded ad and starts a reload, which is ready again
        // within 0.1 s.
        Assert.False(Ready(Merit));
        EngineHost.Run(0.1f);
        Assert.True(Ready(Merit));
        Focus(false);
        Assert.True(Logged("UpArpu: app pause state changed while " + Merit + " plays"));

        EngineHost.Run(UpArpuRewardedVideo.AdSeconds);
        // The log is cleared so that the check after the ad has closed sees only the messages
        // written after this point.
        Debug.Logged.Clear();
        Focus(true);
        Assert.False(Logged("UpArpu: app pause"));
        Assert.Equal("", Lua<string>("GameHelper.rewards"));
    }

    [Fact]
    public void AndroidManagerAnswersOrdersFocusNotchAndQuit()
    {
        AndroidJavaObject.SetAnswer("com.tencent.tmgp.obrotia.AndroidUnityTools", "hasCutout", args => true);
        StartLua(LoginTests.Scripts);
        var android = new GameObject("AndroidManager").AddComponent<AndroidManager>();
        EngineHost.Step();

        // Each "back" logs its own order::back line, so two presses give a count of 2.
        android.callback("back");
        android.callback("back");
        android.callback("home");
        Assert.Equal(2, Debug.Logged.Count(l => l.Contains("order::back")));
        Assert.True(Logged("home"));

        // Gaining focus without losing it first does not count; the later loss and regain raises
        // switched from 0 to 1.
        Focus(true);
        Assert.Equal(0, Lua<int>("GameHelper.switched"));
        Focus(false);
        Focus(true);
        Assert.Equal(1, Lua<int>("GameHelper.switched"));

        // The cutout answer set at the top makes the manager mark the UI as having a notch.
        android.getScreenAdapation();
        Assert.True(UIManager.Instance.isHaveLiuHaiSceen);
        android.QuitGame();
        Assert.True(Application.QuitCalled);
    }

    [Fact]
    public void AndroidToolsPollTheDeviceAndTheAdBridgesAnswerJavaByName()
    {
        const string Tools = "com.tencent.tmgp.obrotia.AndroidUnityTools";
        AndroidJavaObject.SetAnswer(Tools, "BatteryLevel", args => 87);
        AndroidJavaObject.SetAnswer(Tools, "GetWIFISignalStrength", args => -55);
        new GameObject("AndroidUnityTools").AddComponent<AndroidUnityTools>();
        // No device call happens before about one second; at 1.05 s the first poll reads the
        // battery, then the Wi-Fi signal, and copies a fixed string to the clipboard.
        EngineHost.Run(0.95f);
        Assert.Empty(AndroidJavaObject.Calls);
        EngineHost.Run(0.1f);
        Assert.Equal(new[] { "BatteryLevel", "GetWIFISignalStrength", "copyTextToClipboard" }, AndroidJavaObject.Calls.Select(c => c.Method));
        Assert.Equal("123123123123123", AndroidJavaObject.Calls[2].Args[0]);
        Assert.True(Logged("87") && Logged("-55"));
        // After 11.05 s there are six calls in all, so only three more reach the tools class in
        // the last ten seconds.
        EngineHost.Run(10f);
        Assert.Equal(6, AndroidJavaObject.Calls.Count(c => c.ClassName == Tools));

        // The Java listener proxies dispatch on the method name through Invoke, with the Java
        // arguments in an object array.
        new SDKInitCallListener().Invoke("initSDKError", new object[] { "app", "bad key" });
        var video = new UparpuVideoListener();
        video.Invoke("onRewardedVideoAdClosed", new object[] { true });
        video.Invoke("onRewardedVideoAdPlayFailed", new object[] { "1", "timeout" });
        Assert.True(Logged("initSDKError..unity3d..") && Logged("onRewardedVideoAdClosed...unity3d.") && Logged("onRewardedVideoAdPlayFailed...unity3d."));
    }
}
