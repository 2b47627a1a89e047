/*
 * Keeps one callback per server command code and passes each response to the callback for its
 * code. It also reacts to connection trouble: a failed connection asks the player to confirm
 * before reconnecting, while a heartbeat timeout reconnects at once.
 */
using System;
using System.Collections.Generic;
using GcHuman;

/// <summary>
/// Socket 命令的监听表与网络状态：OnResponse 把返回交给其命令码的回调（主线程调用）；
/// 连接失败弹窗让玩家重连，心跳超时直接重连。
/// </summary>
public class SocketEventHandle : SingletonMono<SocketEventHandle>
{
    /// <summary>
    /// 是否有网络，网络检测发现不可用时置为 false
    /// </summary>
    public bool isHasNerWork = true;

    Dictionary<int, Action<ClientResponse>> responses = new Dictionary<int, Action<ClientResponse>>();

    public bool GetNetCommandAction(int cmdCode)
    {
        return responses.ContainsKey(cmdCode);
    }

    public void AddNetResponse(int cmdCode, Action<ClientResponse> cmd)
    {
        // Assigning by index replaces any earlier callback for the same code, so the last
        // registration wins.
        responses[cmdCode] = cmd;
    }

    public void OnResponse(ClientResponse response)
    {
        Action<ClientResponse> cmd;
        if (responses.TryGetValue(response.headCode, out cmd))
        {
            cmd(response);
        }
        else
        {
            LogUtil.error("未注册的命令：" + response.headCode);
        }
    }

    public void OnConnectFail(string msg)
    {
        LogUtil.error("连接服务器失败：" + msg);
        // The network check stops on a failure; confirming reconnects and restarts it.
        GameController.popwin.ShowProgram1("连接服务器失败,点击确定重新连接服务器", delegate
        {
            Singleton<UIManager>.Instance.CloseUI("UIPopWindow");
            GameSocket.Instance.ReConnect(3);
            GlobalDataScript.CheckNetWork2(3000);
        });
    }

    public void OnHeart()
    {
        LogUtil.debug("心跳超时，重新连接服务器");
        // Unlike OnConnectFail, this shows no popup and does not restart the network check.
        GameSocket.Instance.ReConnect(3);
    }
}
