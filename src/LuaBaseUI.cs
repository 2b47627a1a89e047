namespace Game
{
    /// <summary>
    /// The BaseUI a Lua-driven screen carries, so UIManager and LuaHelper treat it as any screen
    /// (state, show, hide, release); its logic lives in Lua.
    /// </summary>
    public class LuaBaseUI : BaseUI
    {
    }
}
