namespace HotfixLoader
{
    /// <summary>
    /// 脚本来源 (GameMain.ScriptLoad): where LuaManager reads the Lua scripts from.
    /// Download is the lua/ folder the loading screen copies and updates into the data folder.
    /// </summary>
    public enum EnumScript
    {
        Download,
    }
}
