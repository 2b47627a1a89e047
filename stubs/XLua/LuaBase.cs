// Stand-in for xLua's LuaBase, LuaFunction and LuaTable: C# handles on Lua values, held by registry references.
using System;
using System.Linq;
using System.Linq.Expressions;
using KeraLua;

namespace XLua
{
    public abstract class LuaBase : IDisposable
    {
        protected internal int luaReference;
        protected internal LuaEnv luaEnv;

        public LuaBase(int reference, LuaEnv luaenv)
        {
            luaReference = reference;
            luaEnv = luaenv;
        }

        // Let go on the Lua thread when not disposed.
        ~LuaBase()
        {
            luaEnv.refQueue.Enqueue(luaReference);
        }

        /// <summary>
        /// Nothing marks the handle disposed here, so a second Dispose lets go of the registry
        /// reference again; xLua's LuaBase records that it was disposed and ignores later calls.
        /// </summary>
        public void Dispose()
        {
            lock (luaEnv.luaEnvLock)
            {
                KeraLua.Lua.FromIntPtr(luaEnv.L).Unref(LuaRegistry.Index, luaReference);
            }
            GC.SuppressFinalize(this);
        }

        // A function as a delegate type, a table as an interface (through its generated bridge).
        public T Cast<T>()
        {
            return (T)ObjectTranslator.ConvertTo(this, typeof(T));
        }
    }

    public class LuaFunction : LuaBase
    {
        public LuaFunction(int reference, LuaEnv luaenv) : base(reference, luaenv)
        {
        }

        // A Lua error (also a C# exception inside the call) is thrown as a LuaException.
        public object[] Call(params object[] args)
        {
            lock (luaEnv.luaEnvLock)
            {
                IntPtr L = luaEnv.L;
                luaEnv.ReleaseRefs();
                int oldTop = LuaDLL.Lua.lua_gettop(L);
                int errFunc = LuaDLL.Lua.load_error_func(L, luaEnv.errorFuncRef);
                LuaDLL.Lua.lua_getref(L, luaReference);
                foreach (object arg in args)
                    luaEnv.translator.Push(L, arg);
                if (LuaDLL.Lua.lua_pcall(L, args.Length, -1, errFunc) != 0)
                    luaEnv.ThrowExceptionFromError(oldTop);
                return luaEnv.PopResults(errFunc, oldTop);
            }
        }

        // The delegate types made from Lua functions return nothing.
        internal Delegate MakeDelegate(Type type)
        {
            ParameterExpression[] ps = Array.ConvertAll(type.GetMethod("Invoke").GetParameters(), p => Expression.Parameter(p.ParameterType, p.Name));
            Expression body = Expression.Call(Expression.Constant(this), typeof(LuaFunction).GetMethod(nameof(Call)),
                Expression.NewArrayInit(typeof(object), Array.ConvertAll(ps, p => (Expression)Expression.Convert(p, typeof(object)))));
            return Expression.Lambda(type, body, ps).Compile();
        }
    }

    public class LuaTable : LuaBase
    {
        public LuaTable(int reference, LuaEnv luaenv) : base(reference, luaenv)
        {
        }

        public T Get<T>(string key)
        {
            lock (luaEnv.luaEnvLock)
            {
                IntPtr L = luaEnv.L;
                int oldTop = LuaDLL.Lua.lua_gettop(L);
                LuaDLL.Lua.lua_getref(L, luaReference);
                LuaDLL.Lua.lua_pushstring(L, key);
                if (LuaDLL.Lua.xlua_pgettable(L, -2) != 0)
                    luaEnv.ThrowExceptionFromError(oldTop);
                return Pop<T>(L, oldTop);
            }
        }

        // The value at a dotted path such as "UILoginModule.SaveID"; a missing step gives null (default).
        public T GetInPath<T>(string path)
        {
            lock (luaEnv.luaEnvLock)
            {
                IntPtr L = luaEnv.L;
                int oldTop = LuaDLL.Lua.lua_gettop(L);
                LuaDLL.Lua.lua_getref(L, luaReference);
                foreach (string part in path.Split('.'))
                {
                    if (LuaDLL.Lua.lua_isnil(L, -1))
                        break;
                    LuaDLL.Lua.lua_pushstring(L, part);
                    if (LuaDLL.Lua.xlua_pgettable(L, -2) != 0)
                        luaEnv.ThrowExceptionFromError(oldTop);
                    LuaDLL.Lua.lua_remove(L, -2);
                }
                return Pop<T>(L, oldTop);
            }
        }

        private T Pop<T>(IntPtr L, int oldTop)
        {
            object o = luaEnv.translator.GetObject(L, -1, typeof(T));
            LuaDLL.Lua.lua_settop(L, oldTop);
            return o == null ? default(T) : (T)o;
        }

        // The generated XLua.CSObjectWrap.<interface name without dots>Bridge, with a reference of its own.
        internal object MakeBridge(Type type)
        {
            string name = "XLua.CSObjectWrap." + type.FullName.Replace(".", "").Replace("+", "") + "Bridge";
            Type bridge = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).First(t => t != null);
            lock (luaEnv.luaEnvLock)
            {
                KeraLua.Lua s = KeraLua.Lua.FromIntPtr(luaEnv.L);
                s.RawGetInteger(LuaRegistry.Index, luaReference);
                return bridge.GetMethod("__Create").Invoke(null, new object[] { s.Ref(LuaRegistry.Index), luaEnv });
            }
        }
    }
}
