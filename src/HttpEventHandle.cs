/*
 * Maps command codes to response callbacks: GetNetCommandAction reports whether a code has one,
 * and OnResponse routes a response to it.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Http 命令的监听表：每个命令一个回调，OnResponse 把返回交给该命令的回调（主线程调用）。
/// </summary>
public class HttpEventHandle : SingletonMono<HttpEventHandle>
{
    Dictionary<string, Action<ClientResponse>> responses = new Dictionary<string, Action<ClientResponse>>();

    public bool GetNetCommandAction(string cmdCode)
    {
        return responses.ContainsKey(cmdCode);
    }

    public void AddNetResponse(string cmdCode, Action<ClientResponse> cmd)
    {
        // Assigning by index means registering a code again replaces its earlier callback instead
        // of throwing or adding a second one.
        responses[cmdCode] = cmd;
    }

    public void OnResponse(string cmdCode, ClientResponse response)
    {
        Action<ClientResponse> cmd;
        if (responses.TryGetValue(cmdCode, out cmd))
        {
            cmd(response);
        }
        else
        {
            LogUtil.error("未注册的命令：" + cmdCode);
        }
    }
}
