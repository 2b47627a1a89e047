/// <summary>
/// Where UIManager loads screen prefabs from.
/// </summary>
public enum EnumLoadType
{
    L_Resources,
    L_AssetBundle,
}
