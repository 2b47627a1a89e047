/// <summary>
/// 发往服务器的请求：命令码、消息内容、是否显示加载界面（1 显示）。
/// </summary>
public class ClientRequest
{
    public int headCode;
    public string messageContent;
    public int ShowLoadUI;
}
