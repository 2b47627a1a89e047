/*
 * Runs the game's socket, network-check and heartbeat logic against a real loopback listener. The
 * listener counts the connections it accepts, and frames are stepped in real time until the
 * expected count is reached. Reachability changes, dropped clients and heartbeat timing drive
 * reconnects, and the tests check them by counting accepted connections, log lines and the state
 * of the popup. The last two tests cover handler registration and the GlobalDataScript helpers.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using GcHuman;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Debug = UnityEngine.Debug;

public class NetworkTests : GameTest
{
    // The game server stands in as a listener that counts the connections it accepted.
    sealed class Server : IDisposable
    {
        /// <summary>
        /// Port 0 lets the system choose a free port, which Port reads after Start.
        /// </summary>
        readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        readonly List<TcpClient> clients = new List<TcpClient>();
        public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }
        public int Accepted { get { lock (clients) return clients.Count; } }

        public Server()
        {
            listener.Start();
            // The accept loop runs on a background thread until Stop makes AcceptTcpClient throw,
            // and that ends the loop. The lock guards the list against reads from the test thread.
            new Thread(() =>
            {
                try { while (true) { TcpClient c = listener.AcceptTcpClient(); lock (clients) clients.Add(c); } }
                catch (Exception) { }
            }) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Closing the accepted clients makes the game's socket lose its connection while the
        /// listener keeps accepting.
        /// </summary>
        public void Drop() { lock (clients) clients.ForEach(c => c.Close()); }
        public void Dispose() { listener.Stop(); Drop(); }
    }

    public NetworkTests()
    {
        StartServices();
    }

    // Sockets work in real time: frames are stepped while waiting.
    static bool Until(Func<bool> done)
    {
        var clock = Stopwatch.StartNew();
        // Steps frames with a 1 ms pause until the condition holds or ten seconds of wall-clock
        // time pass, then checks the condition once more.
        while (!done() && clock.ElapsedMilliseconds < 10000) { EngineHost.Step(); Thread.Sleep(1); }
        return done();
    }

    static bool Connected(Server server, int accepted)
    {
        // Requiring the exact count makes sure a new connection happened, not just that the old
        // one is still up.
        return Until(() => server.Accepted == accepted && GameSocket.Instance.isConnected);
    }

    static int Count(string text) { return Debug.Logged.FindAll(l => l.Contains(text)).Count; }

    static GameObject Popup() { return UIManager.Instance.GetUIGameObject("UIPopWindow"); }

    // The popup takes its text a frame after it opens.
    static string PopupText() { EngineHost.Run(0.1f); return DisplayUtil.GetChildComponent<Text>(Popup(), "Content1").text; }

    /// <summary>
    /// The log line written by each periodic network check. The tests count it to measure how often
    /// checks run.
    /// </summary>
    const string Check = "定时检查网络可用性";

    [Fact]
    public void GoingOfflineShowsThePopupOnceAndComingBackReconnects()
    {
        using var server = new Server();
        GameSocket.Instance.Connect("127.0.0.1", server.Port);
        Assert.True(Connected(server, 1));
        // After these two calls, a second connection is expected.
        GlobalDataScript.PingCheckNet(30, true);
        GlobalDataScript.PingCheckNet(900, false);
        Assert.True(Connected(server, 2));
        GlobalDataScript.showLoadUI(true);
        GameObject overlay = UIManager.Instance.GetUIGameObject("UILoadUIModule");
        Assert.True(overlay.activeSelf);
        GlobalDataScript.HeartTimerStart();

        // After 3.1 seconds offline, the check has seen it: the network flag is false, the loading
        // overlay is hidden and the offline popup is shown. While offline, the check runs once a
        // second (six in six seconds), heartbeats stop, and the status line is logged once.
        Application.internetReachability = NetworkReachability.NotReachable;
        EngineHost.Run(3.1f);
        Assert.False(SocketEventHandle.Instance.isHasNerWork);
        Assert.False(overlay.activeSelf);
        Assert.StartsWith("网络不可用", PopupText());
        int checks = Count(Check), beats = Count("心跳检测");
        EngineHost.Run(6f);
        Assert.Equal(checks + 6, Count(Check));
        Assert.Equal(beats, Count("心跳检测"));
        Assert.Single(Debug.Logged.FindAll(l => l == "当前网络：不可用"));

        // Confirming while still offline brings the popup back on the next check.
        checks = Count(Check);
        // Waiting for a check first means the next check is a full second away when the popup is
        // confirmed.
        EngineHost.RunUntil(() => Count(Check) > checks, 2f);
        PointerInput.Click(DisplayUtil.GetChild(Popup(), "ConfirmBtn1", true));
        EngineHost.Step();
        Assert.Null(Popup());
        EngineHost.Run(1f);
        Assert.True(Popup().activeSelf);

        // Once back online, the socket reconnects and the popup closes. Checks slow to two in six
        // seconds.
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        EngineHost.Run(1f);
        Assert.True(Connected(server, 3));
        Assert.True(SocketEventHandle.Instance.isHasNerWork);
        Assert.Null(Popup());
        checks = Count(Check);
        EngineHost.Run(6f);
        Assert.Equal(checks + 2, Count(Check));
        Assert.Equal(3, server.Accepted);
    }

    [Fact]
    public void SwitchingWifiAndCarrierReconnectsAndALostSocketIsReportedAndStopsTheCheck()
    {
        using var server = new Server();
        GameSocket.Instance.Connect("127.0.0.1", server.Port);
        GlobalDataScript.PingCheckNet(900, false);
        Assert.True(Connected(server, 2));
        // Each change of connection type, carrier then LAN, causes its own reconnect within three
        // seconds.
        Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
        EngineHost.Run(3f);
        Assert.True(Connected(server, 3));
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        EngineHost.Run(3f);
        Assert.True(Connected(server, 4));

        // Losing the socket logs the failure, shows the popup and stops the check entirely: no
        // checks run in seven seconds.
        server.Drop();
        Assert.True(Until(() => Logged("连接服务器失败：定时器3秒检测Wifi连接失败")));
        Assert.StartsWith("连接服务器失败", PopupText());
        int checks = Count(Check);
        EngineHost.Run(7f);
        Assert.Equal(checks, Count(Check));

        // Confirming the failure reconnects and restarts the check.
        PointerInput.Click(DisplayUtil.GetChild(Popup(), "ConfirmBtn1", true));
        Assert.True(Connected(server, 5));
        EngineHost.Run(3.2f);
        Assert.True(Count(Check) > checks);
    }

    [Fact]
    public void HeartbeatReconnectsOnTheFourthMissedTickSinceTheLastResponse()
    {
        using var server = new Server();
        GameSocket.Instance.Connect("127.0.0.1", server.Port);
        Assert.True(Connected(server, 1));
        GlobalDataScript.CloseHeartTime();
        // No beat is logged in the first 3.4 seconds, and three are logged by 13.6 seconds.
        GlobalDataScript.StartHeart();
        EngineHost.Run(3.4f);
        Assert.Equal(0, Count("心跳检测"));
        EngineHost.Run(10.2f);
        Assert.Equal(3, Count("心跳检测"));

        // Resetting the miss count lets six more beats pass without a timeout. The next five
        // seconds bring one timeout and a reconnect.
        GlobalDataScript.CloseHeartTime(); // a response
        EngineHost.Run(15f);
        Assert.Equal(6, Count("心跳检测"));
        Assert.False(Logged("心跳超时"));
        EngineHost.Run(5f);
        Assert.Equal(1, Count("心跳超时"));
        Assert.True(Connected(server, 2));

        // After ClearHeartTime, 25 seconds add only one beat and no further timeouts.
        GlobalDataScript.ClearHeartTime();
        EngineHost.Run(25f);
        Assert.Equal(7, Count("心跳检测"));
        Assert.Equal(1, Count("心跳超时"));
    }

    [Fact]
    public void AFailedReConnectIsReported()
    {
        // The server is disposed, so each reconnect attempt is refused. ReConnect(2) logs that
        // attempt's failure once, logs the overall failure, and shows the failure popup.
        var server = new Server();
        GameSocket.Instance.Connect("127.0.0.1", server.Port);
        Assert.True(Connected(server, 1));
        server.Dispose();
        GameSocket.Instance.ReConnect(2);
        Assert.True(Until(() => Logged("重连2次失败")));
        Assert.Equal(1, Count("第2次连接服务器失败"));
        Assert.StartsWith("连接服务器失败", PopupText());
    }

    [Fact]
    public void ControllerRegistersACodeOnceAndItsHandlerReceivesTheResponses()
    {
        ClientResponse got = null, gotHttp = null;
        var controller = new LoginController();
        // A second registration for the same code or key is logged and ignored; the first handler
        // stays.
        controller.AddGateServerListener(0x1001, r => got = r);
        controller.AddGateServerListener(0x1001, r => Assert.Fail("second handler registered"));
        controller.AddHttpServerListener("login", r => gotHttp = r);
        controller.AddHttpServerListener("login", r => Assert.Fail("second handler registered"));
        Assert.True(Logged("命令重复注册：" + 0x1001));
        Assert.True(Logged("命令重复注册：login"));

        var response = new ClientResponse { headCode = 0x1001, message = "ok" };
        // Socket responses are dispatched by headCode, and HTTP responses by their key.
        SocketEventHandle.Instance.OnResponse(response);
        HttpEventHandle.Instance.OnResponse("login", response);
        Assert.Same(response, got);
        Assert.Same(response, gotHttp);
    }

    [Fact]
    public void GlobalHelpers()
    {
        // This machine's name: its first IPv6 address, or "" where it has none; localhost has none.
        IPAddress v6 = System.Array.Find(Dns.GetHostAddresses(Dns.GetHostName()), a => a.AddressFamily == AddressFamily.InterNetworkV6);
        // ChangeIPV6 returns the host's first IPv6 address, or "". An unresolvable host logs an
        // error and also gives "".
        Assert.Equal(v6 == null ? "" : v6.ToString(), GlobalDataScript.ChangeIPV6(Dns.GetHostName()));
        Assert.Equal("", GlobalDataScript.ChangeIPV6("localhost"));
        Assert.Equal("", GlobalDataScript.ChangeIPV6("no-such-host.invalid"));
        Assert.True(Logged("GetIPAddress error"));
        // The timestamp is Unix seconds, within one second of now.
        Assert.InRange(long.Parse(GlobalDataScript.GetTimeStamp()) - DateTimeOffset.UtcNow.ToUnixTimeSeconds(), -1, 1);
        int sum = GlobalDataScript.money_sum;
        GlobalDataScript.AddMoneySum(5);
        GlobalDataScript.AddMoneySum(-2);
        Assert.Equal(sum + 3, GlobalDataScript.money_sum);

        var go = new GameObject("ip");
        var group = go.AddComponent<CanvasGroup>();
        // With isShowIP at 0, the default call hides the object, passing true shows it, and
        // passing false with 0 sets alpha to 0. With 1, alpha becomes 1, true hides and the
        // default shows. With 2, true shows.
        GlobalDataScript.isShowIP = 0;
        GlobalDataScript.IsShowIP(go);
        Assert.False(go.activeSelf);
        GlobalDataScript.IsShowIP(go, true);
        Assert.True(go.activeSelf);
        GlobalDataScript.IsShowIP(go, false, 0);
        Assert.Equal(0f, group.alpha);
        GlobalDataScript.isShowIP = 1;
        GlobalDataScript.IsShowIP(go, false, 0);
        Assert.Equal(1f, group.alpha);
        GlobalDataScript.IsShowIP(go, true);
        Assert.False(go.activeSelf);
        GlobalDataScript.IsShowIP(go);
        Assert.True(go.activeSelf);
        GlobalDataScript.isShowIP = 2;
        GlobalDataScript.IsShowIP(go, true);
        Assert.True(go.activeSelf);

        // IsShowTheGameobject hides the object for 1 and 2 and shows it when called without a
        // number.
        GlobalDataScript.IsShowTheGameobject(go, 1);
        Assert.False(go.activeSelf);
        GlobalDataScript.IsShowTheGameobject(go, 2);
        Assert.False(go.activeSelf);
        GlobalDataScript.IsShowTheGameobject(go);
        Assert.True(go.activeSelf);
    }
}
