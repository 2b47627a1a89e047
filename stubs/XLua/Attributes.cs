// Stand-in for xLua's marks (hotfix, Lua-callable, native callback) and the sample interface CSCallLua.ItfD.
using System;

namespace XLua
{
    public class HotfixAttribute : Attribute
    {
    }

    public class LuaCallCSharpAttribute : Attribute
    {
    }

    public class MonoPInvokeCallbackAttribute : Attribute
    {
        public Type Type { get; }

        public MonoPInvokeCallbackAttribute(Type type)
        {
            Type = type;
        }
    }
}

// A Lua table seen from C# through the generated XLua.CSObjectWrap.CSCallLuaItfDBridge.
public class CSCallLua
{
    public interface ItfD
    {
        int f1 { get; set; }
        int f2 { get; set; }
        int add(int a, int b);
    }
}
