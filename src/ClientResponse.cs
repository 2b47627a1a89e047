/// <summary>
/// 服务器返回的消息，交给其命令码注册的监听。
/// </summary>
public class ClientResponse
{
}
