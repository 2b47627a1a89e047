// Stand-in for xLua's LuaEnv: one Lua 5.4 state (KeraLua) with the CS class tables and custom script loaders.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Text;
using KeraLua;
using XLua.LuaDLL;

namespace XLua
{
    public class LuaException : Exception
    {
        public LuaException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// Has no Dispose, so the Lua state is never closed, and no Tick; xLua's LuaEnv has both.
    /// </summary>
    public class LuaEnv
    {
        public delegate byte[] CustomLoader(ref string filepath);

        public readonly object luaEnvLock = new object();
        public IntPtr L;
        public int errorFuncRef;

        private readonly KeraLua.Lua state;
        internal readonly ObjectTranslator translator;
        private readonly List<CustomLoader> loaders = new List<CustomLoader>();
        // References of LuaBase objects the GC finalized, let go on the Lua thread.
        internal readonly ConcurrentQueue<int> refQueue = new ConcurrentQueue<int>();
        private LuaTable global;

        public LuaEnv()
        {
            state = new KeraLua.Lua(true);
            L = state.Handle;
            translator = new ObjectTranslator(this, L);
            ObjectTranslatorPool.Instance.Add(L, translator);
            translator.PushHelper(L, "errorfunc");
            errorFuncRef = state.Ref(LuaRegistry.Index);
            translator.PushHelper(L, "addsearcher");
            translator.PushFunction(L, Searcher);
            state.Call(1, 0);
        }

        public LuaTable Global
        {
            get
            {
                if (global == null)
                {
                    state.RawGetInteger(LuaRegistry.Index, (long)LuaRegistryIndex.Globals);
                    global = new LuaTable(state.Ref(LuaRegistry.Index), this);
                }
                return global;
            }
        }

        // require tries these loaders (after package.preload): each gets the module name and may change it to the file path.
        public void AddLoader(CustomLoader loader)
        {
            loaders.Add(loader);
        }

        private int Searcher(IntPtr L)
        {
            string name = LuaDLL.Lua.lua_tostring(L, 1);
            foreach (CustomLoader loader in loaders)
            {
                string filepath = name;
                byte[] bytes = loader(ref filepath);
                if (bytes == null)
                    continue;
                if (LuaDLL.Lua.S(L).LoadBuffer(bytes, "@" + filepath) != LuaStatus.OK)
                    return LuaDLL.Lua.luaL_error(L, "error loading module " + name + " from CustomLoader, " + LuaDLL.Lua.lua_tostring(L, -1));
                LuaDLL.Lua.lua_pushstring(L, filepath);
                return 2;
            }
            LuaDLL.Lua.lua_pushstring(L, "\n\tno such file '" + name + "' in CustomLoaders!");
            return 1;
        }

        /// <summary>
        /// Takes no env table, unlike xLua's DoString: each chunk runs with the globals as its
        /// environment, as in xLua when env is null.
        /// </summary>
        public object[] DoString(string chunk, string chunkName = "chunk")
        {
            lock (luaEnvLock)
            {
                ReleaseRefs();
                int oldTop = state.GetTop();
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                if (state.LoadBuffer(Encoding.UTF8.GetBytes(chunk), chunkName) != LuaStatus.OK)
                    ThrowExceptionFromError(oldTop);
                if (state.PCall(0, -1, errFunc) != LuaStatus.OK)
                    ThrowExceptionFromError(oldTop);
                return PopResults(errFunc, oldTop);
            }
        }

        // The values above errFunc as C# objects; the stack goes back to oldTop.
        internal object[] PopResults(int errFunc, int oldTop)
        {
            object[] results = new object[state.GetTop() - errFunc];
            for (int i = 0; i < results.Length; i++)
                results[i] = translator.ToObject(L, errFunc + 1 + i);
            state.SetTop(oldTop);
            return results;
        }

        public void ThrowExceptionFromError(int oldTop)
        {
            string message = LuaDLL.Lua.lua_tostring(L, -1);
            state.SetTop(oldTop);
            throw new LuaException(message);
        }

        /// <summary>
        /// With no Tick here, references finalized by the GC wait until the next DoString or
        /// LuaFunction.Call runs this; xLua frees them from Tick.
        /// </summary>
        internal void ReleaseRefs()
        {
            int reference;
            while (refQueue.TryDequeue(out reference))
                state.Unref(LuaRegistry.Index, reference);
        }
    }
}
