// Stand-in for xLua's Utils registration: builds the class tables under CS.<type name> and the objects' metatables.
using System;
using KeraLua;
using XLua.LuaDLL;

namespace XLua
{
    public static class Utils
    {
        // Stack places, from the top, of the tables that Begin...Register leaves for RegisterFunc.
        public const int METHOD_IDX = -3;
        public const int GETTER_IDX = -2;
        public const int SETTER_IDX = -1;
        public const int CLS_IDX = -2;

        // Leaves the type's metatable and its method, getter and setter tables on the stack.
        public static void BeginObjectRegister(Type type, IntPtr L, ObjectTranslator translator, int meta_count, int method_count,
            int getter_count, int setter_count)
        {
            KeraLua.Lua s = KeraLua.Lua.FromIntPtr(L);
            translator.PushMetatable(L, type);
            s.CreateTable(0, method_count);
            s.CreateTable(0, getter_count);
            s.CreateTable(0, setter_count);
        }

        // Objects look up methods, then getters; fields are set through setters. The indexers given are none here.
        public static void EndObjectRegister(Type type, IntPtr L, ObjectTranslator translator, lua_CSFunction csIndexer,
            lua_CSFunction csNewIndexer, Type base_type, lua_CSFunction arrayIndexer, lua_CSFunction arrayNewIndexer)
        {
            KeraLua.Lua s = KeraLua.Lua.FromIntPtr(L);
            int top = s.GetTop();
            s.PushString("__index");
            translator.PushHelper(L, "objindex");
            s.PushCopy(top - 2);
            s.PushCopy(top - 1);
            s.Call(2, 1);
            s.RawSet(top - 3);
            s.PushString("__newindex");
            translator.PushHelper(L, "objnewindex");
            s.PushCopy(top);
            s.Call(1, 1);
            s.RawSet(top - 3);
            s.SetTop(top - 4);
        }

        // Leaves the class table and its metatable (calling the class runs creator). The wraps register no static fields.
        public static void BeginClassRegister(Type type, IntPtr L, lua_CSFunction creator, int class_field_count,
            int static_getter_count, int static_setter_count)
        {
            KeraLua.Lua s = KeraLua.Lua.FromIntPtr(L);
            s.CreateTable(0, class_field_count);
            s.NewTable();
            s.PushString("__call");
            ObjectTranslatorPool.Instance.Find(L).PushFunction(L, creator);
            s.RawSet(-3);
        }

        // The class goes to CS.<type name>.
        public static void EndClassRegister(Type type, IntPtr L, ObjectTranslator translator)
        {
            KeraLua.Lua s = KeraLua.Lua.FromIntPtr(L);
            s.SetMetaTable(-2);
            s.GetGlobal("CS");
            s.Insert(-2);
            s.SetField(-2, type.FullName);
            s.Pop(1);
        }

        public static void RegisterFunc(IntPtr L, int idx, string name, lua_CSFunction func)
        {
            KeraLua.Lua s = KeraLua.Lua.FromIntPtr(L);
            idx = s.AbsIndex(idx);
            s.PushString(name);
            ObjectTranslatorPool.Instance.Find(L).PushFunction(L, func);
            s.RawSet(idx);
        }
    }
}
