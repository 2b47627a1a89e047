/// <summary>
/// 服务器返回的消息，按命令码交给注册的监听。
/// </summary>
public class ClientResponse
{
    public int headCode;
    public string message;
}
