/// <summary>
/// UI layers, bottom to top; Lua passes them as numbers.
/// </summary>
public enum EnumLayer
{
    Normal = 0,
    PopWindow = 1,
    KeyWindow = 2,
}
