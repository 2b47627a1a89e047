// Stand-in for UnityEngine's MonoBehaviour, coroutines and the player loop; EngineHost is the host's own handle (the engine cannot run here).
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.StartCoroutine(this, routine, null); }

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = EngineHost.FindMethod(GetType(), methodName, 0);
            if (m == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return EngineHost.StartCoroutine(this, (IEnumerator)m.Invoke(this, null), methodName);
        }

        public void StopCoroutine(string methodName) { EngineHost.StopCoroutines(this, c => c.m_MethodName == methodName); }

        public void Invoke(string methodName, float time) { EngineHost.AddInvoke(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { EngineHost.AddInvoke(this, methodName, time, repeatRate); }
        public void CancelInvoke() { EngineHost.s_Invokes.RemoveAll(i => ReferenceEquals(i.Owner, this)); }
        public void CancelInvoke(string methodName) { EngineHost.s_Invokes.RemoveAll(i => ReferenceEquals(i.Owner, this) && i.Method == methodName); }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame
    {
    }

    // A running coroutine: its routine and what it waits for.
    public sealed class Coroutine
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal string m_MethodName;
        internal object m_Wait;        // null, WWW, a nested Coroutine or WaitForEndOfFrame
        internal float m_ResumeAt;     // for WaitForSeconds
        internal int m_Frame;          // the frame it yielded in: it resumes in a later one
        internal bool m_Done;
    }

    public static class EngineHost
    {
        internal sealed class InvokeEntry
        {
            public MonoBehaviour Owner;
            public string Method;
            public float Due;
            public float Rate;
        }

        internal static readonly List<GameObject> s_Roots = new List<GameObject>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        internal static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<Object, float>> s_Destroys = new List<KeyValuePair<Object, float>>();
        static readonly ConcurrentQueue<Action> s_MainThread = new ConcurrentQueue<Action>();
        internal static readonly List<Task> s_Loads = new List<Task>();
        static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();

        public static float FrameTime { get; set; } = 1f / 60f;
        public static string ResourcesFolder { get; set; }

        // One frame: time, Start, Update, coroutines, Invokes, LateUpdate, end-of-frame coroutines, destroys.
        // While a WWW load is in flight the frame first waits up to FrameTime for it, so game time
        // keeps pace with real time during loads.
        public static void Step()
        {
            Task[] loads;
            lock (s_Loads)
            {
                s_Loads.RemoveAll(t => t.IsCompleted);
                loads = s_Loads.ToArray();
            }
            if (loads.Length > 0)
            {
                Task.WaitAny(loads, TimeSpan.FromSeconds(FrameTime));
            }
            Time.Advance(FrameTime);
            while (s_MainThread.TryDequeue(out Action work))
            {
                work();
            }
            // Each frame sends only Start, Update, LateUpdate and OnRenderImage to scripts; unlike
            // Unity's player loop, FixedUpdate and OnGUI are never called.
            List<Behaviour> all = SceneBehaviours();
            foreach (Behaviour b in all)
            {
                if (b.isActiveAndEnabled && !b.m_Started)
                {
                    b.m_Started = true;
                    Send(b, "Start", null);
                }
            }
            foreach (Behaviour b in all)
            {
                if (b.m_Started && b.isActiveAndEnabled)
                {
                    Send(b, "Update", null);
                }
            }
            ResumeCoroutines(false);
            foreach (InvokeEntry e in s_Invokes.ToArray())
            {
                if (e.Due > Time.time || !s_Invokes.Contains(e))
                {
                    continue;
                }
                if (e.Rate < 0f)
                {
                    s_Invokes.Remove(e);
                }
                else
                {
                    e.Due += e.Rate;
                }
                MethodInfo m = FindMethod(e.Owner.GetType(), e.Method, 0);
                if (m == null)
                {
                    Debug.LogError("Trying to Invoke method: " + e.Owner.GetType().Name + "." + e.Method + " couldn't be called.");
                }
                Call(e.Owner, m, null);
            }
            foreach (Behaviour b in all)
            {
                if (b.m_Started && b.isActiveAndEnabled)
                {
                    Send(b, "LateUpdate", null);
                }
            }
            // Rendering: each enabled camera's frame (blank here) passes through OnRenderImage of its object's enabled scripts.
            foreach (Behaviour b in all)
            {
                if (b is Camera cam && cam.isActiveAndEnabled)
                {
                    if (cam.m_Source == null || cam.m_Source.width != Screen.width || cam.m_Source.height != Screen.height)
                    {
                        cam.m_Source = new RenderTexture(Screen.width, Screen.height, 24);
                        cam.m_Destination = new RenderTexture(Screen.width, Screen.height, 24);
                    }
                    foreach (Component c in cam.m_GameObject.m_Components.ToArray())
                    {
                        if (c is MonoBehaviour s && s.isActiveAndEnabled)
                        {
                            Call(s, FindMethod(s.GetType(), "OnRenderImage", 2), new object[] { cam.m_Source, cam.m_Destination });
                        }
                    }
                }
            }
            ResumeCoroutines(true);
            List<KeyValuePair<Object, float>> due = s_Destroys.FindAll(d => d.Value <= Time.time);
            s_Destroys.RemoveAll(d => d.Value <= Time.time);
            foreach (KeyValuePair<Object, float> d in due)
            {
                DestroyNow(d.Key);
            }
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
            for (int i = 0; i < frames; i++)
            {
                Step();
            }
        }

        public static bool RunUntil(Func<bool> done, float maxSeconds)
        {
            float start = Time.time;
            while (!done() && Time.time - start < maxSeconds)
            {
                Step();
            }
            return done();
        }

        // As the platform sends OnApplicationFocus/OnApplicationPause: to every script on an active object.
        public static void SendMessageToAll(string method, object arg)
        {
            foreach (Behaviour b in SceneBehaviours())
            {
                if (b.m_Awoken && b.m_GameObject.activeInHierarchy)
                {
                    Send(b, method, arg);
                }
            }
        }

        public static void Reset()
        {
            // OnDestroy may make new objects: they are dropped.
            foreach (GameObject root in s_Roots.ToArray())
            {
                DestroyNow(root);
            }
            foreach (GameObject left in s_Roots)
            {
                left.m_SceneRoot = false;
            }
            s_Roots.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_Destroys.Clear();
            s_MainThread.Clear();
            lock (s_Loads)
            {
                s_Loads.Clear();
            }
            Time.ResetTime();
            FrameTime = 1f / 60f;
            Application.ResetDefaults();
            Screen.width = 720;
            Screen.height = 1280;
            Handheld.VibrateCount = 0;
            Input.ResetInput();
            Resources.ClearCache();
            AndroidJavaObject.ResetAnswers();
            Debug.Logged.Clear();
        }

        internal static void Post(Action work) { s_MainThread.Enqueue(work); }

        internal static void AddRoot(GameObject go)
        {
            if (!go.m_SceneRoot)
            {
                go.m_SceneRoot = true;
                s_Roots.Add(go);
            }
        }

        internal static void RemoveRoot(GameObject go)
        {
            go.m_SceneRoot = false;
            s_Roots.Remove(go);
        }

        static void AddTree(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform child in go.m_Transform.m_Children)
            {
                AddTree(child.m_GameObject, list);
            }
        }

        static List<Behaviour> SceneBehaviours()
        {
            List<GameObject> objects = new List<GameObject>();
            foreach (GameObject root in s_Roots.ToArray())
            {
                AddTree(root, objects);
            }
            List<Behaviour> list = new List<Behaviour>();
            foreach (GameObject go in objects)
            {
                foreach (Component c in go.m_Components)
                {
                    if (c is Behaviour b)
                    {
                        list.Add(b);
                    }
                }
            }
            return list;
        }

        // ---- life cycle ----

        // A behaviour arrives on an active object: Awake, then OnEnable when enabled.
        internal static void Wake(Behaviour b)
        {
            if (!b.m_Awoken)
            {
                b.m_Awoken = true;
                Send(b, "Awake", null);
            }
            if (b.m_Enabled && !b.m_EnableCalled && !b.m_Destroyed && b.m_GameObject.activeInHierarchy)
            {
                b.m_EnableCalled = true;
                Send(b, "OnEnable", null);
            }
        }

        internal static void Activate(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is Behaviour b && go.activeInHierarchy)
                {
                    Wake(b);
                }
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                if (child.m_GameObject.activeInHierarchy)
                {
                    Activate(child.m_GameObject);
                }
            }
        }

        static void Deactivate(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is Behaviour b)
                {
                    Disable(b);
                    StopCoroutines(b as MonoBehaviour, r => true);
                }
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                if (child.m_GameObject.m_Active)
                {
                    Deactivate(child.m_GameObject);
                }
            }
        }

        static void Disable(Behaviour b)
        {
            if (b.m_EnableCalled)
            {
                b.m_EnableCalled = false;
                Send(b, "OnDisable", null);
            }
        }

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (now && !wasActive)
            {
                Activate(go);
            }
            else if (wasActive && !now)
            {
                Deactivate(go);
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!b.m_GameObject.activeInHierarchy)
            {
                return;
            }
            if (b.m_Enabled)
            {
                Wake(b);
            }
            else
            {
                Disable(b);
            }
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (obj)
            {
                s_Destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj)
            {
                return;
            }
            if (obj is GameObject go)
            {
                List<GameObject> tree = new List<GameObject>();
                AddTree(go, tree);
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.m_Components.ToArray())
                    {
                        if (c is Behaviour b)
                        {
                            Disable(b);
                        }
                    }
                }
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.m_Components.ToArray())
                    {
                        EndComponent(c);
                    }
                    g.m_Destroyed = true;
                }
                Transform t = go.m_Transform;
                if (t.m_Parent is null)
                {
                    RemoveRoot(go);
                }
                else
                {
                    t.m_Parent.m_Children.Remove(t);
                }
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            }
            else if (obj is Component c)
            {
                if (c is Behaviour b)
                {
                    Disable(b);
                }
                EndComponent(c);
                c.m_GameObject.m_Components.Remove(c);
            }
            else
            {
                obj.m_Destroyed = true;
            }
        }

        static void EndComponent(Component c)
        {
            if (c is Behaviour b && b.m_Awoken)
            {
                Send(b, "OnDestroy", null);
            }
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(mb, r => true);
                s_Invokes.RemoveAll(i => ReferenceEquals(i.Owner, mb));
            }
            c.m_Destroyed = true;
        }

        // ---- messages by reflection ----

        // The method of that name declared by the type or a base below Behaviour, with that many parameters.
        internal static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            (Type, string, int) key = (type, name, parameters);
            if (!s_Methods.TryGetValue(key, out MethodInfo found))
            {
                for (Type t = type; found == null && t != typeof(MonoBehaviour) && t != typeof(Behaviour); t = t.BaseType)
                {
                    found = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                        m => m.Name == name && m.GetParameters().Length == parameters);
                }
                s_Methods[key] = found;
            }
            return found;
        }

        // A message with an argument goes to the method taking one.
        static void Send(Behaviour b, string method, object arg)
        {
            Call(b, FindMethod(b.GetType(), method, arg == null ? 0 : 1), arg == null ? null : new[] { arg });
        }

        // An exception in a script is logged and the frame goes on, as in Unity.
        static void Call(object target, MethodInfo m, object[] args)
        {
            if (m == null)
            {
                return;
            }
            try
            {
                m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            // A null routine returns null here, unlike Unity's StartCoroutine(IEnumerator), which
            // throws a NullReferenceException.
            if (routine == null)
            {
                return null;
            }
            if (!owner.m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { m_Owner = owner, m_Routine = routine, m_MethodName = methodName };
            s_Coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
            {
                if (ReferenceEquals(c.m_Owner, owner) && match(c))
                {
                    Finish(c);
                }
            }
        }

        static void Finish(Coroutine c)
        {
            c.m_Done = true;
            s_Coroutines.Remove(c);
        }

        // Runs the routine to its next yield and records what it waits for.
        static void Advance(Coroutine c)
        {
            bool more;
            try
            {
                more = c.m_Routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more || c.m_Done)
            {
                Finish(c);
                return;
            }
            object y = c.m_Routine.Current;
            c.m_Wait = null;
            c.m_ResumeAt = 0f;
            c.m_Frame = Time.frameCount;
            if (y is WaitForSeconds w)
            {
                c.m_ResumeAt = Time.time + w.m_Seconds;
            }
            else if (y is IEnumerator nested)
            {
                c.m_Wait = StartCoroutine(c.m_Owner, nested, null);
            }
            else if (y is WWW || y is WaitForEndOfFrame)
            {
                c.m_Wait = y;
            }
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
            {
                if (c.m_Done || (c.m_Wait is WaitForEndOfFrame) != endOfFrame)
                {
                    continue;
                }
                if (!c.m_Owner || !c.m_Owner.m_GameObject.activeInHierarchy)
                {
                    Finish(c);
                    continue;
                }
                bool ready = endOfFrame || (c.m_Frame < Time.frameCount
                    && (c.m_Wait is WWW www ? www.isDone : c.m_Wait is Coroutine inner ? inner.m_Done : Time.time >= c.m_ResumeAt));
                if (ready)
                {
                    Advance(c);
                }
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
        {
            s_Invokes.Add(new InvokeEntry { Owner = owner, Method = method, Due = Time.time + time, Rate = rate });
        }
    }
}
