// Stand-in for UnityEngine's Android Java bridge: AndroidJavaObject, AndroidJavaProxy (the engine cannot run here).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    // Stand-in only: one call made into "Java".
    public sealed record AndroidJavaCall(string ClassName, string Method, object[] Args);

    // No Java runs here: every call is recorded in Calls and answered by what the host set with
    // SetAnswer for that class and method (default(T) when nothing was set).
    public class AndroidJavaObject
    {
        static readonly Dictionary<(string, string), Func<object[], object>> s_Answers = new Dictionary<(string, string), Func<object[], object>>();

        // Stand-in only: the calls made, in order (cleared by EngineHost.Reset).
        public static readonly List<AndroidJavaCall> Calls = new List<AndroidJavaCall>();

        readonly string m_ClassName;

        public AndroidJavaObject(string className) { m_ClassName = className; }

        // Stand-in only: what a Java method answers, given its arguments.
        public static void SetAnswer(string className, string method, Func<object[], object> answer) { s_Answers[(className, method)] = answer; }

        public void CallStatic(string methodName, params object[] args) { CallStatic<object>(methodName, args); }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            Calls.Add(new AndroidJavaCall(m_ClassName, methodName, args));
            return s_Answers.TryGetValue((m_ClassName, methodName), out Func<object[], object> answer) ? (T)answer(args) : default(T);
        }

        internal static void ResetAnswers()
        {
            s_Answers.Clear();
            Calls.Clear();
        }
    }

    // A C# object standing for a Java interface: Java's calls arrive through Invoke.
    public class AndroidJavaProxy
    {
        public readonly string javaInterface;

        public AndroidJavaProxy(string javaInterface) { this.javaInterface = javaInterface; }

        // Calls the public method of that name taking that many arguments.
        public virtual AndroidJavaObject Invoke(string methodName, object[] args)
        {
            foreach (MethodInfo m in GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public))
            {
                if (m.Name == methodName && m.GetParameters().Length == args.Length)
                {
                    return m.Invoke(this, args) as AndroidJavaObject;
                }
            }
            throw new Exception("No such proxy method: " + GetType().Name + "." + methodName + " (" + javaInterface + ")");
        }
    }
}
