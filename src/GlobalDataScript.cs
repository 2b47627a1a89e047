/*
 * Holds process-wide static state and helpers for a Unity client: version and payment flags, a
 * money counter, network-reachability polling that drives socket reconnects, a heartbeat timer,
 * and a loading overlay with a timeout. Polling and heartbeat each run on a TimerHeap timer whose
 * id is kept in a Defines field, and every start deletes that id before adding a new timer.
 * StartChect compares Unity's reachability with the last state saved in curnetStr and acts only on
 * changes, reconnecting through GameSocket and setting SocketEventHandle's network flag.
 * showLoadUI is gated on that flag and schedules LoadUIComplete to hide the overlay after 6000.
 */
using GcHuman;
using System;
using System.Collections;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using XLua;

[Hotfix]
public class GlobalDataScript
{
    public static readonly string Platform = "android";
    public static readonly string GameToken = string.Empty;//平台事业提供的Token
    public static readonly string PlayerToken = string.Empty;//游戏的Token，由游戏事业方提供，自行定义
    public static readonly string Country = "cn";
    public string MacAddress = string.Empty;
    public static string IOSV = "V2.0.6.1.0001";
    public static string AndroidV = "V2.0.6.2.0001";
    public static string iap = "0";//0:关闭应用商店支付  1:开启应用商店支付
    public static int shopShow = 1;//0:老版本 1:新版本
    public static uint g_nNextTimerId;
    public static string orderId = string.Empty;
    public static string DeviceId = string.Empty;
    public static string role_name = string.Empty;
    public static string server = string.Empty;
    public static AvatarVO avatarVO;
    public static int control = 0;
    public static int isShowIP;

    #region 家园金钱计数器
    public static int money_sum = 0;

    public static void AddMoneySum(int money)
    {
        money_sum += money;
    }

    string item_sum = string.Empty;

    #endregion

    ///客户端退出弹窗时间记录 0
    public static int logout_time = 0;

    #region network
    /// <summary>
    /// Last network state seen by StartChect; a poll acts only when the new state differs from it,
    /// so resetting it to empty makes the next poll treat the current state as a change.
    /// </summary>
    private static string curnetStr = string.Empty;

    /// <summary>
    ///  IPV4 获取的是 false ，IPV6 获取的是true
    /// </summary>
    public static bool CheckIPV6()
    {
        bool bIsIpV6 = false;
        // Only the first resolved address of a fixed host is examined, and resolution errors are
        // not caught here, so they reach the caller.
        IPAddress[] ipv6Addresses = Dns.GetHostAddresses("www.baidu.com");
        if (ipv6Addresses[0].AddressFamily == AddressFamily.InterNetworkV6)
        {
            bIsIpV6 = true;
        }
        else if (ipv6Addresses[0].AddressFamily == AddressFamily.InterNetwork)
        {
            bIsIpV6 = false;
        }
        return bIsIpV6;
    }

    /// <summary>
    /// 根据Ip 或 域名获取对应的IPv6 地址
    /// </summary>
    public static string ChangeIPV6(string _ip)
    {
        string result = string.Empty;
        try
        {
            // Returns the first IPv6 address in the entry, or an empty string when there is none
            // or the lookup throws, in which case the error is only logged.
            IPHostEntry ipHost = Dns.GetHostEntry(_ip);
            foreach (IPAddress ipaddressSingle in ipHost.AddressList)
            {
                if (ipaddressSingle.AddressFamily == AddressFamily.InterNetworkV6)
                {
                    result = ipaddressSingle.ToString();
                    break;
                }
            }
        }
        catch (Exception ex)
        {
            Debug.LogErrorFormat("[ socket network ] error , GetIPAddress error: {0}", ex.Message);
        }
        return result;

    }

    public static void CheckNetWork2(int times)
    {
        // Deleting the stored id first keeps a second poller from running alongside the new one.
        TimerHeap.DelTimer(Defines.CheckMyNet);
        uint interval = 100u;//倒数时间
        int times1 = times;//剩余次数，-1：就是循环执行
        Defines.CheckMyNet = TimerHeap.AddTimer(interval, times1, delegate
        {
            // Every tick runs one reachability poll; callers pass 1000 repetitions after losing
            // the network and 3000 after a change.
            StartChect();
        });
    }

    public static void StartChect()
    {
        LogUtil.debug("定时检查网络可用性：" + GetTimeStamp() + "--" + curnetStr);
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            // Lost network: hide the overlay before clearing isHasNerWork, because showLoadUI
            // returns at once when that flag is false.
            if (curnetStr != "当前网络：不可用")
            {
                curnetStr = "当前网络：不可用";
                LogUtil.debug(curnetStr);
                showLoadUI(false);
                SocketEventHandle.Instance.isHasNerWork = false;
                GameController.popwin.ShowProgram1("网络不可用,点击确定重新连接服务器", delegate
                {
                    if (Application.internetReachability == NetworkReachability.NotReachable)
                    {
                        // If the network is still down when the popup is confirmed, clearing the
                        // saved state makes the next poll show the popup again.
                        curnetStr = string.Empty;
                    }
                    Singleton<UIManager>.Instance.CloseUI("UIPopWindow");

                });
                // Stops the heartbeat while offline and restarts polling so a later return of the
                // network is detected.
                ClearHeartTime();
                CheckNetWork2(1000);
            }
        }
        else if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
        {
            if (curnetStr != "当前网络可用:3G")
            {
                // Reconnect when coming back from no network, or when switching from WIFI; for
                // example WIFI to carrier data with the flag true gives one ReConnect(3).
                if (!SocketEventHandle.Instance.isHasNerWork)
                {
                    GameSocket.Instance.ReConnect(3);
                    SocketEventHandle.Instance.isHasNerWork = true;
                }
                else
                {
                    if (curnetStr == "当前网络可用:WIFI")
                    {
                        GameSocket.Instance.ReConnect(3);
                    }
                }
                Singleton<UIManager>.Instance.CloseUI("UIPopWindow");
                showLoadUI(false);
                curnetStr = "当前网络可用:3G";
                LogUtil.debug(curnetStr);
                CheckNetWork2(3000);
            }
            else
            {
                // No change in network type: a client that exists but is not connected is reported
                // as a failed connection and polling stops until something restarts it.
                if (GameSocket.Instance.tcpClient != null && !GameSocket.Instance.isConnected)
                {
                    curnetStr = "当前网络可用:3G";
                    LogUtil.debug("Connected == false:" + curnetStr);
                    SocketEventHandle.Instance.OnConnectFail("定时器3秒检测4G连接失败");
                    CloseCheckNetWork2();
                }
            }
        }
        else if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            if (curnetStr != "当前网络可用:WIFI")
            {

                // Same rules as the carrier branch, with WIFI and carrier data swapped.
                if (!SocketEventHandle.Instance.isHasNerWork)
                {
                    GameSocket.Instance.ReConnect(3);
                    SocketEventHandle.Instance.isHasNerWork = true;
                }
                else
                {
                    if (curnetStr == "当前网络可用:3G")
                    {
                        GameSocket.Instance.ReConnect(3);
                    }
                }

                Singleton<UIManager>.Instance.CloseUI("UIPopWindow");
                showLoadUI(false);
                curnetStr = "当前网络可用:WIFI";
                LogUtil.debug(curnetStr);
                CheckNetWork2(3000);
            }
            else
            {
                if (GameSocket.Instance.tcpClient != null && !GameSocket.Instance.isConnected)
                {
                    curnetStr = "当前网络可用:WIFI";
                    LogUtil.debug("Connected == false:" + curnetStr);
                    SocketEventHandle.Instance.OnConnectFail("定时器3秒检测Wifi连接失败");
                    CloseCheckNetWork2();
                }
            }
        }
    }

    public static void CloseCheckNetWork2()
    {
        TimerHeap.DelTimer(Defines.CheckMyNet);
    }

    #endregion

    #region 心跳检测

    /// <summary>
    /// False after ClearHeartTime, so a tick that still fires after the timer is deleted counts
    /// nothing.
    /// </summary>
    static bool isSend = true;
    public static void StartHeart()
    {
        // The first heartbeat timer starts 3 seconds after this call, through a coroutine on the
        // shared controller.
        SingletonMono<CoroutineController>.Instance.StartCoroutine(HeartDeStart());
    }
    static IEnumerator HeartDeStart()
    {
        yield return new WaitForSeconds(3);
        HeartTimerStart();
    }

    public static void HeartTimerStart()
    {
        TimerHeap.DelTimer(Defines.Heart);
        isSend = true;
        uint interval = 500u;//倒数时间
        int times1 = 5000;//剩余次数，-1：就是循环执行

        // Ticks every 500, up to 5000 times; each tick counts one missing heartbeat response.
        Defines.Heart = TimerHeap.AddTimer(interval, times1, delegate
        {
            HeartDelayTime();
        });
        // Mirrors the heartbeat timer id in a public field.
        testHeart = Defines.Heart;
    }
    public static uint testHeart;
    public static void HeartDelayTime()
    {

        if (isSend)
        {
            LogUtil.error("心跳检测：时间" + GetTimeStamp());
            NoHeartCount++;
            HeartCheck();
        }
    }

    static int NoHeartCount = 0;
    public static void ClearHeartTime()
    {
        TimerHeap.DelTimer(Defines.Heart);
        isSend = false;
    }
    public static void HeartCheck()
    {
        // Reacts on the fourth tick without a reset of NoHeartCount: the count goes back to 0 and
        // SocketEventHandle.OnHeart is called.
        if (NoHeartCount > 3)
        {
            NoHeartCount = 0;
            LogUtil.debug("-------------------------------15秒没检测到心跳响应，开始重新连接");
            LogUtil.debug(DateUtil.getCurrentDateTime());
            Debug.Log("-------------------------------15秒没检测到心跳响应，开始重新连接");
            SocketEventHandle.Instance.OnHeart();
        }
    }

    public static void CloseHeartTime()
    {
        // Resets the missed-response count so the reconnect threshold is counted again from zero.
        NoHeartCount = 0;
    }
    #endregion

    #region loading
    private static uint LoadUITimer;
    public static void showLoadUI(bool isShow)
    {
        // Does nothing while the network flag is false, so neither the overlay nor its timeout
        // changes.
        if (SocketEventHandle.Instance.isHasNerWork == false)
        {
            return;
        }
        var loadUI = Singleton<UIManager>.Instance.GetUI<UILoadUIModule>("UILoadUIModule");
        if (loadUI != null)
        {
            // An overlay that already exists is shown only if inactive; one that does not exist
            // yet is opened or closed through UIManager instead.
            if (isShow) { if (!loadUI.gameObject.activeSelf) { loadUI.show(); } }
            else
            {
                loadUI.hide();
            }
        }
        else
        {
            if (isShow)
            {
                Singleton<UIManager>.Instance.OpenUI("UILoadUIModule", true);
            }
            else
            {
                Singleton<UIManager>.Instance.CloseUI("UILoadUIModule");
            }
        }

        if (SocketEventHandle.Instance.isHasNerWork)
        {
            // The timeout is restarted on every call that passes the guard, hide calls included,
            // so the overlay is closed 6000 after the last call.
            TimerHeap.DelTimer(LoadUITimer);
            uint interval = 6000u;
            int times1 = 0;
            LoadUITimer = TimerHeap.AddTimer(interval, times1, delegate
            {
                LoadUIComplete();
            });
        }
        else
        {
            TimerHeap.DelTimer(LoadUITimer);
        }


    }

    private static void LoadUIComplete()
    {
        // Clears the stored id after deleting the timer, then hides the overlay whether or not the
        // module instance can be found.
        TimerHeap.DelTimer(LoadUITimer);
        LoadUITimer = 0;
        var loadUI = Singleton<UIManager>.Instance.GetUI<UILoadUIModule>("UILoadUIModule");
        if (loadUI != null)
        {
            loadUI.hide();
        }
        else
        {
            Singleton<UIManager>.Instance.CloseUI("UILoadUIModule");
        }
    }

    /**
     * 是否显示了IP设置了
     * 
    */
    public static void IsShowIP(GameObject obj, bool isShow = false, int alphaValue = -1)
    {
        // isShowIP selects the mapping: with isShow false, 0 hides and 1 shows; with isShow true
        // it is reversed, for example isShowIP 1 and isShow true deactivates obj; other values
        // change nothing.
        if (obj != null && obj.transform != null)
        {
            if (!isShow)
            {
                if (isShowIP == 0)
                {
                    // An alphaValue other than -1 changes transparency instead of active state and
                    // needs a CanvasGroup on obj.
                    if (alphaValue == -1)
                    {
                        obj.SetActive(false);
                    }
                    else
                    {
                        obj.transform.GetComponent<CanvasGroup>().alpha = alphaValue;
                    }
                }
                else if (isShowIP == 1)
                {
                    if (alphaValue == -1)
                    {
                        obj.SetActive(true);
                    }
                    else
                    {
                        obj.transform.GetComponent<CanvasGroup>().alpha = 1;
                    }
                }
            }
            else
            {
                if (isShowIP == 0)
                {
                    obj.SetActive(true);
                }
                else if (isShowIP == 1)
                {
                    obj.SetActive(false);
                }
            }

        }
        else
        {
            Debug.Log("obj == null && obj.transform == null");
        }
    }

    /**
     * 是否显示了方法的拉
     * 
    */
    public static void IsShowTheGameobject(GameObject obj, int i = 0)
    {
        // 0 activates obj, 1 deactivates it, any other value leaves it unchanged; obj must not be
        // null.
        if (i == 0)
        {
            obj.SetActive(true);
        }
        else if (i == 1)
        {
            obj.SetActive(false);
        }
    }
    public static void PingCheckNet(int ping_Time, bool pingIsDone)
    {
        LogUtil.debug("endping:  ping_Time: " + ping_Time.ToString() + "   pingIsDone:" + pingIsDone);
        if (!pingIsDone)
        {
            // Saving WIFI as the current state means the next poll on WIFI only checks the
            // connection, while a poll on carrier data sees a switch and reconnects again.
            GameSocket.Instance.ReConnect(3);
            curnetStr = "当前网络可用:WIFI";
            CheckNetWork2(3000);
        }
    }
    public static string GetTimeStamp()
    {
        // Whole seconds since the Unix epoch in UTC; Convert.ToInt64 rounds the fraction, so 1.6
        // seconds gives "2".
        TimeSpan ts = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0);
        return Convert.ToInt64(ts.TotalSeconds).ToString();
    }
    #endregion
}
