using System;
using System.Collections.Generic;

/// <summary>
/// Http 命令的监听表：每个命令一个回调。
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
        responses[cmdCode] = cmd;
    }
}
