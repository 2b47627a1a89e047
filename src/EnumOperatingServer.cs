/// <summary>
/// 目标运营服务器
/// </summary>
public enum EnumOperatingServer
{
    NetEase,
    Other,
}
