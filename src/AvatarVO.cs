/// <summary>
/// 当前登录玩家，account 为平台返回的账号信息。
/// </summary>
public class AvatarVO
{
    public PlayerVO account;
}
