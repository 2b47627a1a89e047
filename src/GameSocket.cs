/*
 * Connection attempts run on a background thread that retries with a one-second pause between
 * tries, and every result goes through Loom so that tcpClient and the failure report are only
 * touched on the main thread. Connect stores the address and makes a single try. An attempt
 * counter lets callbacks from a superseded ReConnect tell that they are stale.
 */
using System;
using System.Net.Sockets;
using System.Threading;

namespace GcHuman
{
    /// <summary>
    /// 游戏服务器的 TCP 连接。连接在后台线程进行，结果经 Loom 回到主线程；
    /// ReConnect 重连上次连接的地址，全部失败时报给 SocketEventHandle.OnConnectFail。
    /// </summary>
    public class GameSocket
    {
        public static readonly GameSocket Instance = new GameSocket();

        /// <summary>
        /// 当前连接，重连期间为 null
        /// </summary>
        public TcpClient tcpClient;

        string host;
        int port;
        /// <summary>
        /// Bumped on the main thread by each ReConnect; each thread captures its value and compares
        /// it on the main thread.
        /// </summary>
        int attempt;

        /// <summary>
        /// 连接仍在：已连上，且对方没有关闭（可读而无数据即已关闭）
        /// </summary>
        public bool isConnected
        {
            get
            {
                TcpClient client = tcpClient;
                return client != null && client.Connected
                    && !(client.Client.Poll(0, SelectMode.SelectRead) && client.Client.Available == 0);
            }
        }

        public void Connect(string host, int port)
        {
            this.host = host;
            this.port = port;
            ReConnect(1);
        }

        public void ReConnect(int times)
        {
            if (tcpClient != null)
            {
                tcpClient.Close();
                tcpClient = null;
            }
            // A newer ReConnect makes the results of an older one stale.
            int current = ++attempt;
            // Copied so that a later Connect cannot change the address this thread is retrying.
            string h = host;
            int p = port;
            new Thread(() =>
            {
                for (int i = 1; i <= times; i++)
                {
                    TcpClient client = new TcpClient();
                    try
                    {
                        client.Connect(h, p);
                        Loom.QueueOnMainThread(() =>
                        {
                            // Closing the stale client keeps it from leaking or from overwriting
                            // the newer attempt's connection.
                            if (current != attempt)
                            {
                                client.Close();
                                return;
                            }
                            tcpClient = client;
                            LogUtil.debug("连接服务器成功：" + h + ":" + p);
                        });
                        return;
                    }
                    catch (Exception e)
                    {
                        client.Close();
                        string err = e.Message;
                        // The for variable is shared by every iteration's closure, so this copy
                        // keeps the attempt number for the queued log.
                        int n = i;
                        Loom.QueueOnMainThread(() => LogUtil.debug("第" + n + "次连接服务器失败：" + err));
                    }
                    // With times = 3 there are three tries and two one-second sleeps, with no
                    // sleep after the last try.
                    if (i < times)
                    {
                        Thread.Sleep(1000);
                    }
                }
                Loom.QueueOnMainThread(() =>
                {
                    if (current == attempt)
                    {
                        SocketEventHandle.Instance.OnConnectFail("重连" + times + "次失败：" + h + ":" + p);
                    }
                });
            }) { IsBackground = true }.Start();
        }
    }
}
