// Stand-in for xLua's LuaDLL (the Lua C API as the generated wraps call it), done on KeraLua's real Lua 5.4.
using System;
using System.Text;
using KeraLua;

namespace XLua
{
    // The kinds the callers ask about; lua_type gives the others by their Lua numbers.
    public enum LuaTypes
    {
        LUA_TBOOLEAN = 1,
        LUA_TNUMBER = 3,
        LUA_TSTRING = 4
    }
}

namespace XLua.LuaDLL
{
    public delegate int lua_CSFunction(IntPtr L);

    public static class Lua
    {
        // The message of luaL_error: the C# function returns, then Lua raises it (no longjmp over managed frames).
        [ThreadStatic] internal static string pendingError;

        internal static KeraLua.Lua S(IntPtr L)
        {
            return KeraLua.Lua.FromIntPtr(L);
        }

        public static int luaL_error(IntPtr L, string message)
        {
            pendingError = message;
            return -1;
        }

        public static int lua_gettop(IntPtr L)
        {
            return S(L).GetTop();
        }

        public static void lua_settop(IntPtr L, int idx)
        {
            S(L).SetTop(idx);
        }

        public static void lua_pop(IntPtr L, int n)
        {
            S(L).Pop(n);
        }

        public static void lua_pushvalue(IntPtr L, int idx)
        {
            S(L).PushCopy(idx);
        }

        public static void lua_remove(IntPtr L, int idx)
        {
            S(L).Remove(idx);
        }

        public static LuaTypes lua_type(IntPtr L, int idx)
        {
            return (LuaTypes)(int)S(L).Type(idx);
        }

        public static bool lua_isnil(IntPtr L, int idx)
        {
            return S(L).IsNil(idx);
        }

        public static bool lua_isfunction(IntPtr L, int idx)
        {
            return S(L).IsFunction(idx);
        }

        public static bool lua_toboolean(IntPtr L, int idx)
        {
            return S(L).ToBoolean(idx);
        }

        public static double lua_tonumber(IntPtr L, int idx)
        {
            return S(L).ToNumber(idx);
        }

        // A float without an exact integer value is truncated, as a C# cast would.
        public static long lua_toint64(IntPtr L, int idx)
        {
            KeraLua.Lua s = S(L);
            return s.ToIntegerX(idx) ?? (long)s.ToNumber(idx);
        }

        public static int xlua_tointeger(IntPtr L, int idx)
        {
            return (int)lua_toint64(L, idx);
        }

        public static uint xlua_touint(IntPtr L, int idx)
        {
            return (uint)lua_toint64(L, idx);
        }

        // Strings and numbers give their text; anything else gives null.
        public static string lua_tostring(IntPtr L, int idx)
        {
            byte[] bytes = S(L).ToBuffer(idx, false);
            return bytes == null ? null : Encoding.UTF8.GetString(bytes);
        }

        public static void lua_pushnumber(IntPtr L, double number)
        {
            S(L).PushNumber(number);
        }

        public static void xlua_pushinteger(IntPtr L, int value)
        {
            S(L).PushInteger(value);
        }

        public static void xlua_pushuint(IntPtr L, uint value)
        {
            S(L).PushInteger(value);
        }

        public static void lua_pushboolean(IntPtr L, bool value)
        {
            S(L).PushBoolean(value);
        }

        public static void lua_pushstring(IntPtr L, string str)
        {
            if (str == null)
                S(L).PushNil();
            else
                S(L).PushBuffer(Encoding.UTF8.GetBytes(str));
        }

        public static void xlua_pushasciistring(IntPtr L, string str)
        {
            lua_pushstring(L, str);
        }

        public static void lua_getref(IntPtr L, int reference)
        {
            S(L).RawGetInteger(LuaRegistry.Index, reference);
        }

        public static int load_error_func(IntPtr L, int reference)
        {
            lua_getref(L, reference);
            return lua_gettop(L);
        }

        public static int lua_pcall(IntPtr L, int nArgs, int nResults, int errfunc)
        {
            return (int)S(L).PCall(nArgs, nResults, errfunc);
        }

        // t[key] with metamethods, protected: the key on top is replaced by the value, or by the error message.
        public static int xlua_pgettable(IntPtr L, int idx)
        {
            return ProtectedHelper(L, idx, "get", 1, 1);
        }

        // t[key] = value, protected: key and value are popped; on an error the message is left on top.
        public static int xlua_psettable(IntPtr L, int idx)
        {
            return ProtectedHelper(L, idx, "set", 2, 0);
        }

        // Calls the helper on the table at idx and the n values on top, which its results (or the error) replace.
        private static int ProtectedHelper(IntPtr L, int idx, string helper, int n, int nResults)
        {
            KeraLua.Lua s = S(L);
            idx = s.AbsIndex(idx);
            ObjectTranslatorPool.Instance.Find(L).PushHelper(L, helper);
            s.Insert(-n - 1);
            s.PushCopy(idx);
            s.Insert(-n - 1);
            return (int)s.PCall(n + 1, nResults, 0);
        }
    }
}
