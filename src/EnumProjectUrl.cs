/// <summary>
/// 资源/服务器选择 (GameMain.OpenServer): Local turns on development mode, Online is the online server,
/// Out_go reads the published AssetBundle folder (GameContext.baseAssetURL).
/// </summary>
public enum EnumProjectUrl
{
    Local,
    Online,
    Out_go,
}
