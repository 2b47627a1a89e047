// Stand-in for ToLua's LuaInterface namespace: LuaHelper imports it but calls none of it, so it holds only ToLua's export-exclusion mark.
namespace LuaInterface
{
    public sealed class NoToLuaAttribute : System.Attribute
    {
    }
}
