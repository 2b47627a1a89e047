// Stand-in for xLua's ObjectTranslator: moves values between C# and Lua (C# objects travel as userdata;
// those of types with no wrap reach their public instance members by reflection, as xLua does).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using KeraLua;
using XLua.LuaDLL;

namespace XLua
{
    public class ObjectTranslatorPool
    {
        public static ObjectTranslatorPool Instance { get; } = new ObjectTranslatorPool();

        private readonly Dictionary<IntPtr, ObjectTranslator> translators = new Dictionary<IntPtr, ObjectTranslator>();

        internal void Add(IntPtr L, ObjectTranslator translator)
        {
            translators[L] = translator;
        }

        /// <summary>
        /// A coroutine's Lua thread has a handle of its own that was never added, so a C# function
        /// called from a coroutine fails here with KeyNotFoundException; xLua finds the translator
        /// through the main state.
        /// </summary>
        public ObjectTranslator Find(IntPtr L)
        {
            return translators[L];
        }
    }

    public class ObjectTranslator
    {
        // Every C# function handed to Lua stays referenced here; Lua holds only its number.
        private static readonly List<lua_CSFunction> funcs = new List<lua_CSFunction>();
        private static readonly KeraLua.LuaFunction trampoline = Trampoline;
        private static readonly lua_CSFunction gcFunc = Collect;
        private static readonly lua_CSFunction arrayIndexFunc = ArrayIndex;
        private static readonly lua_CSFunction delegateCallFunc = DelegateCall;
        private static readonly lua_CSFunction toStringFunc = ObjectToString;
        private static readonly lua_CSFunction reflectIndexFunc = ReflectIndex;
        private static readonly lua_CSFunction reflectCallFunc = ReflectCall;
        private static readonly lua_CSFunction reflectNewIndexFunc = ReflectNewIndex;
        // Returned first by a C# function that failed; the Lua wrapper then raises the message after it.
        private static readonly IntPtr errorMark = new IntPtr(1);

        /// <summary>
        /// CS starts as an empty table and holds only what registration puts in it, while xLua's CS
        /// finds any loaded C# type by name on first access.
        /// </summary>
        private const string HelperChunk = @"
local MARK = ...
local h = {}
local function check(...)
    if (...) == MARK then error((select(2, ...)), 0) end
    return ...
end
function h.wrap(f) return function(...) return check(f(...)) end end
function h.objindex(methods, getters)
    return function(o, k)
        local m = methods[k]
        if m ~= nil then return m end
        local g = getters[k]
        if g ~= nil then return g(o) end
    end
end
function h.objnewindex(setters)
    return function(o, k, v)
        local s = setters[k]
        if s == nil then error('cannot set ' .. tostring(k) .. ': no such field', 2) end
        s(o, v)
    end
end
function h.reflect(index, call, newindex)
    h.index = function(o, k)
        local method, v = index(o, k)
        if method then return function(self, ...) return call(self, k, ...) end end
        return v
    end
    h.newindex = newindex
end
CS = {}
function h.get(t, k) return t[k] end
function h.set(t, k, v) t[k] = v end
function h.errorfunc(e) return debug.traceback(e, 2) end
function h.addsearcher(f) table.insert(package.searchers, 2, f) end
return h";

        private readonly LuaEnv luaEnv;
        private readonly int helpersRef;
        private readonly int cacheRef;
        private readonly Dictionary<Type, int> metaRefs = new Dictionary<Type, int>();
        private readonly List<object> objects = new List<object>();
        private readonly List<int> userdataCounts = new List<int>();
        private readonly Stack<int> freeIds = new Stack<int>();
        private readonly Dictionary<object, int> objectIds = new Dictionary<object, int>(ReferenceEqualityComparer.Instance);

        internal ObjectTranslator(LuaEnv env, IntPtr L)
        {
            luaEnv = env;
            KeraLua.Lua s = KeraLua.Lua.FromIntPtr(L);
            s.LoadString(HelperChunk, "xlua");
            s.PushLightUserData(errorMark);
            s.Call(1, 1);
            helpersRef = s.Ref(LuaRegistry.Index);
            PushHelper(L, "reflect");
            PushFunction(L, reflectIndexFunc);
            PushFunction(L, reflectCallFunc);
            PushFunction(L, reflectNewIndexFunc);
            s.Call(3, 0);
            // userdata by object id, weak, so one object is one userdata while Lua holds it
            s.NewTable();
            s.NewTable();
            s.PushString("__mode");
            s.PushString("v");
            s.RawSet(-3);
            s.SetMetaTable(-2);
            cacheRef = s.Ref(LuaRegistry.Index);
            // Arrays (int[] results) read from 0 with a Length; delegates (Action fields) are called.
            PushMetatable(L, typeof(Array));
            s.PushString("__index");
            PushFunction(L, arrayIndexFunc);
            s.RawSet(-3);
            PushMetatable(L, typeof(Delegate));
            s.PushString("__call");
            PushFunction(L, delegateCallFunc);
            s.RawSet(-3);
            s.Pop(2);
        }

        /// <summary>
        /// Arrays are read-only here: arr[i] = v reaches the reflection __newindex and fails with
        /// "cannot set", while xLua's arrays also take assignments; GetValue with one index works
        /// only on one-dimensional arrays.
        /// </summary>
        private static int ArrayIndex(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            Array array = (Array)translator.FastGetCSObj(L, 1);
            if (LuaDLL.Lua.lua_type(L, 2) == LuaTypes.LUA_TNUMBER)
                translator.Push(L, array.GetValue(LuaDLL.Lua.lua_toint64(L, 2)));
            else if (LuaDLL.Lua.lua_tostring(L, 2) == "Length")
                translator.Push(L, array.Length);
            else
                return LuaDLL.Lua.luaL_error(L, "no such member of an array: " + LuaDLL.Lua.lua_tostring(L, 2));
            return 1;
        }

        // tostring() of a C# object is its ToString().
        private static int ObjectToString(IntPtr L)
        {
            LuaDLL.Lua.lua_pushstring(L, ObjectTranslatorPool.Instance.Find(L).FastGetCSObj(L, 1).ToString());
            return 1;
        }

        // The delegate called with the Lua arguments after it, as its parameter types; its result (nil for void) pushed back.
        private static int DelegateCall(IntPtr L)
        {
            // The delegate metatable has only __call, so Lua cannot combine delegates with + and -
            // as in xLua, and out or ref results are not returned as extra values the way xLua
            // returns them.
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            Delegate d = (Delegate)translator.FastGetCSObj(L, 1);
            ParameterInfo[] ps = d.GetType().GetMethod("Invoke").GetParameters();
            object[] args = new object[ps.Length];
            for (int i = 0; i < ps.Length; i++)
                args[i] = translator.GetObject(L, i + 2, ps[i].ParameterType);
            translator.Push(L, d.DynamicInvoke(args));
            return 1;
        }

        // A public instance field or property of that name: false and its value; a method: true, and the
        // Lua side gives a function that calls it with ':'.
        private static int ReflectIndex(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            object o = translator.FastGetCSObj(L, 1);
            string name = LuaDLL.Lua.lua_tostring(L, 2);
            MemberInfo member = FindMember(o.GetType(), name);
            if (member == null)
                return LuaDLL.Lua.luaL_error(L, "no such member " + name + " in " + o.GetType().FullName);
            LuaDLL.Lua.lua_pushboolean(L, member is MethodInfo);
            if (member is MethodInfo)
                return 1;
            translator.Push(L, member is FieldInfo f ? f.GetValue(o) : ((PropertyInfo)member).GetValue(o));
            return 2;
        }

        // The object's public instance method of that name taking as many arguments as Lua gave after the name.
        private static int ReflectCall(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            object o = translator.FastGetCSObj(L, 1);
            string name = LuaDLL.Lua.lua_tostring(L, 2);
            int count = LuaDLL.Lua.lua_gettop(L) - 2;
            // The first public method with this name and argument count is called, whatever the
            // argument types, with no optional or params parameters filled in; xLua's reflection
            // chooses among overloads by checking the Lua argument types.
            foreach (MethodInfo m in o.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
            {
                ParameterInfo[] ps = m.GetParameters();
                if (m.Name != name || ps.Length != count || m.ContainsGenericParameters)
                    continue;
                object[] args = new object[count];
                for (int i = 0; i < count; i++)
                    args[i] = translator.GetObject(L, i + 3, ps[i].ParameterType);
                translator.Push(L, m.Invoke(o, args));
                return 1;
            }
            return LuaDLL.Lua.luaL_error(L, "no method " + name + " of " + count + " arguments in " + o.GetType().FullName);
        }

        // Sets a public instance field or property, the value converted to its type.
        private static int ReflectNewIndex(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            object o = translator.FastGetCSObj(L, 1);
            string name = LuaDLL.Lua.lua_tostring(L, 2);
            MemberInfo member = FindMember(o.GetType(), name);
            if (member is FieldInfo f)
                f.SetValue(o, translator.GetObject(L, 3, f.FieldType));
            else if (member is PropertyInfo p && p.CanWrite)
                p.SetValue(o, translator.GetObject(L, 3, p.PropertyType));
            else
                return LuaDLL.Lua.luaL_error(L, "cannot set " + name + " in " + o.GetType().FullName);
            return 0;
        }

        private static MemberInfo FindMember(Type type, string name)
        {
            foreach (MemberInfo m in type.GetMember(name, BindingFlags.Public | BindingFlags.Instance))
                if (m is FieldInfo || m is MethodInfo || m is PropertyInfo p && p.GetIndexParameters().Length == 0)
                    return m;
            return null;
        }

        internal void PushHelper(IntPtr L, string name)
        {
            KeraLua.Lua s = KeraLua.Lua.FromIntPtr(L);
            s.RawGetInteger(LuaRegistry.Index, helpersRef);
            s.PushString(name);
            s.RawGet(-2);
            s.Remove(-2);
        }

        // Pushes a Lua function that calls the C# function and raises its luaL_error/exception in Lua.
        internal void PushFunction(IntPtr L, lua_CSFunction func)
        {
            funcs.Add(func);
            KeraLua.Lua s = KeraLua.Lua.FromIntPtr(L);
            PushHelper(L, "wrap");
            s.PushInteger(funcs.Count - 1);
            s.PushCClosure(trampoline, 1);
            s.Call(1, 1);
        }

        private static int Trampoline(IntPtr L)
        {
            KeraLua.Lua s = KeraLua.Lua.FromIntPtr(L);
            string error;
            try
            {
                LuaDLL.Lua.pendingError = null;
                int n = funcs[(int)s.ToInteger(KeraLua.Lua.UpValueIndex(1))](L);
                if (LuaDLL.Lua.pendingError == null)
                    return n;
                error = LuaDLL.Lua.pendingError;
            }
            catch (Exception e)
            {
                error = "c# exception:" + e;
            }
            LuaDLL.Lua.pendingError = null;
            s.CheckStack(2);
            s.PushLightUserData(errorMark);
            LuaDLL.Lua.lua_pushstring(L, error);
            return 2;
        }

        // The metatable of a type's objects; made on first use (Utils fills it for registered types).
        internal void PushMetatable(IntPtr L, Type type)
        {
            KeraLua.Lua s = KeraLua.Lua.FromIntPtr(L);
            int reference;
            if (!metaRefs.TryGetValue(type, out reference))
            {
                s.NewTable();
                s.PushString("__xlua");
                s.PushBoolean(true);
                s.RawSet(-3);
                s.PushString("__gc");
                PushFunction(L, gcFunc);
                s.RawSet(-3);
                s.PushString("__tostring");
                PushFunction(L, toStringFunc);
                s.RawSet(-3);
                // Types with no wrap: members by reflection (Utils replaces both for the registered ones).
                s.PushString("__index");
                PushHelper(L, "index");
                s.RawSet(-3);
                s.PushString("__newindex");
                PushHelper(L, "newindex");
                s.RawSet(-3);
                s.PushCopy(-1);
                metaRefs[type] = s.Ref(LuaRegistry.Index);
                return;
            }
            s.RawGetInteger(LuaRegistry.Index, reference);
        }

        internal void PushMetatableFor(IntPtr L, Type type)
        {
            Type t = type;
            while (t != null && !metaRefs.ContainsKey(t))
                t = t.BaseType;
            PushMetatable(L, t ?? typeof(object));
        }

        public void Push(IntPtr L, object o)
        {
            KeraLua.Lua s = KeraLua.Lua.FromIntPtr(L);
            if (o == null)
            {
                s.PushNil();
                return;
            }
            if (o is IConvertible c)
            {
                // An enum reports its underlying type code and so reaches Lua as a plain integer,
                // where xLua pushes enum values as userdata; UInt64 and Decimal have no case and
                // become userdata objects, where xLua pushes a ulong as a number.
                switch (c.GetTypeCode())
                {
                    case TypeCode.Boolean: s.PushBoolean((bool)o); return;
                    case TypeCode.String: LuaDLL.Lua.lua_pushstring(L, (string)o); return;
                    case TypeCode.Char:
                    case TypeCode.SByte:
                    case TypeCode.Byte:
                    case TypeCode.Int16:
                    case TypeCode.UInt16:
                    case TypeCode.Int32:
                    case TypeCode.UInt32:
                    case TypeCode.Int64: s.PushInteger(c.ToInt64(null)); return;
                    case TypeCode.Single:
                    case TypeCode.Double: s.PushNumber(c.ToDouble(null)); return;
                }
            }
            int id;
            if (!objectIds.TryGetValue(o, out id))
            {
                id = freeIds.Count > 0 ? freeIds.Pop() : objects.Count;
                if (id == objects.Count)
                {
                    objects.Add(null);
                    userdataCounts.Add(0);
                }
                objects[id] = o;
                objectIds[o] = id;
            }
            s.RawGetInteger(LuaRegistry.Index, cacheRef);
            if (s.RawGetInteger(-1, id) == LuaType.UserData)
            {
                s.Remove(-2);
                return;
            }
            s.Pop(1);
            Marshal.WriteInt32(s.NewUserData(4), id);
            PushMetatableFor(L, o.GetType());
            s.SetMetaTable(-2);
            s.PushCopy(-1);
            s.RawSetInteger(-3, id);
            s.Remove(-2);
            userdataCounts[id]++;
        }

        private static int Collect(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            int id = translator.ObjectId(L, 1);
            if (--translator.userdataCounts[id] == 0)
            {
                translator.objectIds.Remove(translator.objects[id]);
                translator.objects[id] = null;
                translator.freeIds.Push(id);
            }
            return 0;
        }

        // The id in a userdata made by Push, else -1.
        private int ObjectId(IntPtr L, int idx)
        {
            KeraLua.Lua s = KeraLua.Lua.FromIntPtr(L);
            idx = s.AbsIndex(idx);
            if (s.Type(idx) != LuaType.UserData || s.GetMetaField(idx, "__xlua") == LuaType.Nil)
                return -1;
            s.Pop(1);
            return Marshal.ReadInt32(s.ToUserData(idx));
        }

        public object FastGetCSObj(IntPtr L, int idx)
        {
            int id = ObjectId(L, idx);
            return id < 0 ? null : objects[id];
        }

        // nil→null, boolean→bool, integer→long, float→double, string, table→LuaTable,
        // function→LuaFunction, C# object userdata→the object itself.
        internal object ToObject(IntPtr L, int idx)
        {
            KeraLua.Lua s = KeraLua.Lua.FromIntPtr(L);
            switch (s.Type(idx))
            {
                case LuaType.Boolean: return s.ToBoolean(idx);
                case LuaType.Number: return s.IsInteger(idx) ? (object)s.ToInteger(idx) : s.ToNumber(idx);
                case LuaType.String: return LuaDLL.Lua.lua_tostring(L, idx);
                case LuaType.UserData: return FastGetCSObj(L, idx);
                case LuaType.Table:
                    s.PushCopy(idx);
                    return new LuaTable(s.Ref(LuaRegistry.Index), luaEnv);
                case LuaType.Function:
                    s.PushCopy(idx);
                    return new LuaFunction(s.Ref(LuaRegistry.Index), luaEnv);
            }
            return null;
        }

        public object GetObject(IntPtr L, int idx, Type type)
        {
            return ConvertTo(ToObject(L, idx), type);
        }

        public void Get<T>(IntPtr L, int idx, out T v)
        {
            object o = GetObject(L, idx, typeof(T));
            v = o == null ? default(T) : (T)o;
        }

        public T GetDelegate<T>(IntPtr L, int idx) where T : class
        {
            return (T)GetObject(L, idx, typeof(T));
        }

        public T[] GetParams<T>(IntPtr L, int index)
        {
            int top = LuaDLL.Lua.lua_gettop(L);
            T[] result = new T[Math.Max(0, top - index + 1)];
            for (int i = 0; i < result.Length; i++)
                Get(L, index + i, out result[i]);
            return result;
        }

        // A value from Lua as the C# type asked for; an object of another type gives null.
        internal static object ConvertTo(object v, Type type)
        {
            if (v == null || type.IsInstanceOfType(v))
                return v;
            if (v is LuaFunction fn && typeof(Delegate).IsAssignableFrom(type))
                return fn.MakeDelegate(type);
            if (v is LuaTable table && type.IsInterface)
                return table.MakeBridge(type);
            // Only structs are built from a table here, and only their public fields are set; xLua
            // also maps tables to classes with a parameterless constructor, to their properties,
            // and to lists and dictionaries.
            if (v is LuaTable fields && type.IsValueType)
            {
                object box = Activator.CreateInstance(type);
                foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
                    f.SetValue(box, ConvertTo(fields.Get<object>(f.Name), f.FieldType));
                return box;
            }
            if (v is IConvertible && (type.IsPrimitive || type == typeof(string)))
                return Convert.ChangeType(v, type);
            return null;
        }
    }
}
