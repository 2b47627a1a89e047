using System.Net;
using System.Net.Sockets;
using GcHuman;
using UnityEngine;
using Xunit;

public class NetworkTests : GameTest
{
    [Fact]
    public void HeartbeatTimerFirstBeatsAfterStartThenEveryInterval()
    {
        int beats = 0;
        uint id = TimerHeap.AddTimer(500, 5000, () => beats++);
        EngineHost.Run(0.4f);
        Assert.Equal(0, beats);
        EngineHost.Run(0.2f);
        Assert.Equal(1, beats);
        EngineHost.Run(5f);
        Assert.Equal(2, beats);
        TimerHeap.DelTimer(id);
        EngineHost.Run(6f);
        Assert.Equal(2, beats);
    }

    [Fact]
    public void TimerWithZeroIntervalRunsOnceAndDeletingUnknownIdsIsHarmless()
    {
        int calls = 0;
        TimerHeap.AddTimer(100, 0, () => calls++);
        TimerHeap.DelTimer(0);
        TimerHeap.DelTimer(99999);
        EngineHost.Run(2f);
        Assert.Equal(1, calls);
    }

    [Fact]
    public void ControllerRegistersACodeOnceAndItsHandlerReceivesTheResponses()
    {
        new GameObject("GameMain").AddComponent<SocketEventHandle>();
        ClientResponse got = null;
        var controller = new LoginController();
        controller.AddGateServerListener(0x1001, r => got = r);
        controller.AddGateServerListener(0x1001, r => Assert.Fail("second handler registered"));
        Assert.True(Logged("命令重复注册：" + 0x1001));

        var response = new ClientResponse { headCode = 0x1001, message = "ok" };
        SocketEventHandle.Instance.OnResponse(response);
        Assert.Same(response, got);
    }

    [Fact]
    public void ReConnectGoesBackToTheLastEndpoint()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        try
        {
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            Loom.Initialize();
            GameSocket.Instance.Connect("127.0.0.1", port);
            listener.AcceptTcpClient().Dispose();
            Assert.True(EngineHost.RunUntil(() => GameSocket.Instance.tcpClient != null, 5f));

            GameSocket.Instance.ReConnect(3);
            using (TcpClient second = listener.AcceptTcpClient())
            {
                Assert.True(EngineHost.RunUntil(() => GameSocket.Instance.isConnected, 5f));
            }
        }
        finally
        {
            listener.Stop();
        }
    }
}
