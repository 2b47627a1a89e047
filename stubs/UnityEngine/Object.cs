// Stand-in for UnityEngine's Object, GameObject, Component and Behaviour (the engine cannot run here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public class Object
    {
        static int s_NextId;
        internal int m_InstanceID = Interlocked.Increment(ref s_NextId);
        internal bool m_Destroyed;
        string m_Name = string.Empty;

        public virtual string name { get { return m_Name; } set { m_Name = value; } }
        public HideFlags hideFlags { get; set; }

        public override int GetHashCode() { return m_InstanceID; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            return (o is not null || other == null) && this == o;
        }

        // Unity's null rule: a destroyed object is false and compares equal to null.
        public static implicit operator bool(Object exists) { return exists is not null && !exists.m_Destroyed; }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = !x, yNull = !y;
            return xNull || yNull ? xNull && yNull : ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) { return !(x == y); }

        public static void Destroy(Object obj, float t = 0f) { EngineHost.ScheduleDestroy(obj, t); }
        public static void DestroyObject(Object obj) { Destroy(obj); }
        public static void DestroyImmediate(Object obj) { EngineHost.DestroyNow(obj); }

        // Nothing here ever loads another scene, so every object already survives scene loads.
        public static void DontDestroyOnLoad(Object target) { }

        public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Cloner.Clone(original, parent); }

        internal Object CloneShallow()
        {
            // Every field is copied shallowly here, private and non-serialized ones included, so
            // reference-type fields stay shared with the original. Unity instead copies only the
            // serialized data into the new object.
            Object copy = (Object)MemberwiseClone();
            copy.m_InstanceID = Interlocked.Increment(ref s_NextId);
            return copy;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_Active = true;
        internal bool m_SceneRoot;  // listed among the scene's roots (prefab templates never are)

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            if (inScene)
            {
                EngineHost.AddRoot(this);
            }
        }

        public Transform transform { get { return m_Transform; } }
        public GameObject gameObject { get { return this; } }
        public int layer { get; set; }
        public bool activeSelf { get { return m_Active; } }

        public bool activeInHierarchy
        {
            get
            {
                if (m_Destroyed || !m_Active)
                {
                    return false;
                }
                Transform p = m_Transform.m_Parent;
                return p is null ? m_SceneRoot : p.m_GameObject.activeInHierarchy;
            }
        }

        // Active by its own and its parents' flags, whether or not it is in the scene (prefabs too).
        internal bool ActiveChain { get { return m_Active && (m_Transform.m_Parent is null || m_Transform.m_Parent.m_GameObject.ActiveChain); } }

        public void SetActive(bool value)
        {
            if (m_Active == value || m_Destroyed)
            {
                return;
            }
            bool was = activeInHierarchy;
            m_Active = value;
            EngineHost.ActiveChanged(this, was);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T), true); }

        internal Component AddComponent(Type type, bool wake)
        {
            if (type == typeof(RectTransform))
            {
                return m_Transform as RectTransform ?? ReplaceTransform();
            }
            foreach (RequireComponentAttribute req in type.GetCustomAttributes(typeof(RequireComponentAttribute), true))
            {
                if (GetComponent(req.m_Type) is null)
                {
                    AddComponent(req.m_Type, wake);
                }
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            if (wake && c is Behaviour b && activeInHierarchy)
            {
                EngineHost.Wake(b);
            }
            return c;
        }

        RectTransform ReplaceTransform()
        {
            Transform old = m_Transform;
            RectTransform rt = new RectTransform();
            rt.m_GameObject = this;
            rt.CopyLocal(old);
            rt.m_Parent = old.m_Parent;
            if (old.m_Parent is not null)
            {
                List<Transform> siblings = old.m_Parent.m_Children;
                siblings[siblings.IndexOf(old)] = rt;
            }
            foreach (Transform child in old.m_Children)
            {
                child.m_Parent = rt;
                rt.m_Children.Add(child);
            }
            old.m_Children.Clear();
            m_Components[m_Components.IndexOf(old)] = rt;
            m_Transform = rt;
            old.m_Destroyed = true;
            return rt;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_Components)
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        // By class name, as Unity's GetComponent(string).
        public Component GetComponent(string type)
        {
            foreach (Component c in m_Components)
            {
                if (c.GetType().Name == type)
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in m_Components)
            {
                if (c is T t)
                {
                    list.Add(t);
                }
            }
            return list.ToArray();
        }

        // Depth first, this object first; inactive objects only when asked.
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<Component> list = new List<Component>();
            if (includeInactive || ActiveChain)
            {
                Walk(this, includeInactive, c => c is T, list);
            }
            return list.ConvertAll(c => (T)(object)c).ToArray();
        }

        static void Walk(GameObject go, bool includeInactive, Predicate<Component> match, List<Component> list)
        {
            foreach (Component c in go.m_Components)
            {
                if (match(c))
                {
                    list.Add(c);
                }
            }
            foreach (Transform child in go.m_Transform.m_Children)
            {
                if (includeInactive || child.m_GameObject.m_Active)
                {
                    Walk(child.m_GameObject, includeInactive, match, list);
                }
            }
        }

        // The first active object of that name, searched through the scene.
        public static GameObject Find(string name)
        {
            foreach (GameObject root in EngineHost.s_Roots)
            {
                GameObject found = root.activeInHierarchy ? FindActive(root, name) : null;
                if (found is not null)
                {
                    return found;
                }
            }
            return null;
        }

        static GameObject FindActive(GameObject go, string name)
        {
            // The name is compared as a whole here, so a '/' in it is matched literally against a
            // single object's name. Unity's GameObject.Find treats '/' as a path down the
            // hierarchy.
            if (go.name == name)
            {
                return go;
            }
            foreach (Transform child in go.m_Transform.m_Children)
            {
                if (child.m_GameObject.m_Active)
                {
                    GameObject found = FindActive(child.m_GameObject, name);
                    if (found is not null)
                    {
                        return found;
                    }
                }
            }
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject.m_Transform; } }
        public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }

        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }
        public Component GetComponentInChildren(Type type) { return Array.Find(GetComponentsInChildren<Component>(), type.IsInstanceOfType); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;
        internal bool m_Awoken;
        internal bool m_EnableCalled;
        internal bool m_Started;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled != value)
                {
                    m_Enabled = value;
                    EngineHost.EnabledChanged(this);
                }
            }
        }

        public bool isActiveAndEnabled { get { return m_Enabled && !m_Destroyed && m_GameObject.activeInHierarchy; } }
    }

    // Instantiate: copies a GameObject tree (inactive children too) or an asset.
    static class Cloner
    {
        internal static Object Clone(Object original, Transform parent)
        {
            if (!original)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject;
            // A Component given to Instantiate gets a lone copy here that shares the original's
            // GameObject, so the "(Clone)" name below goes onto that shared object. Unity instead
            // clones the component's whole GameObject and returns the matching component on the
            // copy.
            if (source is null)
            {
                Object copy = original.CloneShallow();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root = Build(source, map);
            root.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component c && !(c is Transform))
                {
                    CopyFields(c, pair.Value, c.GetType(), map, 0);
                }
            }
            Transform t = root.m_Transform, from = source.m_Transform;
            if (parent is null)
            {
                t.m_LocalPosition = from.position;
                t.m_LocalRotation = from.rotation;
                EngineHost.AddRoot(root);
            }
            else
            {
                t.m_Parent = parent;
                parent.m_Children.Add(t);
            }
            if (root.activeInHierarchy)
            {
                EngineHost.Activate(root);
            }
            return root;
        }

        static GameObject Build(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name, false);
            go.layer = source.layer;
            go.m_Active = source.m_Active;
            if (source.m_Transform is RectTransform)
            {
                go.AddComponent(typeof(RectTransform), false);
            }
            go.m_Transform.CopyLocal(source.m_Transform);
            map[source] = go;
            map[source.m_Transform] = go.m_Transform;
            foreach (Component c in source.m_Components)
            {
                if (c is Transform)
                {
                    continue;
                }
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.m_GameObject = go;
                if (c is Behaviour b)
                {
                    ((Behaviour)n).m_Enabled = b.m_Enabled;
                }
                go.m_Components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in source.m_Transform.m_Children)
            {
                Transform ct = Build(child.m_GameObject, map).m_Transform;
                ct.m_Parent = go.m_Transform;
                go.m_Transform.m_Children.Add(ct);
            }
            return go;
        }

        // Copies what Unity would serialize: for the game's types public fields, for the engine's own
        // types every field. References into the cloned tree go to the clones.
        static void CopyFields(object src, object dst, Type type, Dictionary<Object, Object> map, int depth)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Non-public fields of the game's own types are skipped here even when marked
                    // SerializeField. Unity copies those fields along with the public ones.
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !(engine || f.IsPublic))
                    {
                        continue;
                    }
                    if (TryCopy(f.GetValue(src), map, depth, out object value))
                    {
                        f.SetValue(dst, value);
                    }
                }
            }
        }

        // False for what is not copied (delegates, dictionaries...): the clone keeps its own default.
        static bool TryCopy(object value, Dictionary<Object, Object> map, int depth, out object result)
        {
            result = value;
            // A null reference to a custom Serializable class stays null in the clone here.
            // Unity's serialization gives such a field a fresh default instance instead.
            if (value == null || value is string || value.GetType().IsValueType)
            {
                return true;
            }
            if (value is Object o)
            {
                result = map.TryGetValue(o, out Object mapped) ? mapped : o;
                return true;
            }
            Type type = value.GetType();
            if (depth > 10 || value is Delegate)
            {
                return false;
            }
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    if (!TryCopy(array.GetValue(i), map, depth + 1, out object item))
                    {
                        return false;
                    }
                    copy.SetValue(item, i);
                }
                result = copy;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object element in (IList)value)
                {
                    if (!TryCopy(element, map, depth + 1, out object item))
                    {
                        return false;
                    }
                    copy.Add(item);
                }
                result = copy;
                return true;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && type.GetConstructor(Type.EmptyTypes) != null && !(type.Namespace ?? string.Empty).StartsWith("System"))
            {
                result = Activator.CreateInstance(type);
                CopyFields(value, result, type, map, depth + 1);
                return true;
            }
            return false;
        }
    }
}
