// Stand-in for UnityEngine's Time, Application, Screen, Input, Debug, PlayerPrefs and device settings; the host sets the device's values (the engine cannot run here).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    // Advanced only by EngineHost.Step, by its fixed FrameTime.
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static int frameCount { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;

        internal static void Advance(float step)
        {
            frameCount++;
            deltaTime = step;
            time += step;
        }

        internal static void ResetTime()
        {
            time = deltaTime = 0f;
            frameCount = 0;
        }
    }

    public enum RuntimePlatform
    {
        IPhonePlayer = 8,
        Android = 11
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    // The device's values, set by the host (paths included); Quit and OpenURL are recorded.
    public static class Application
    {
        public static RuntimePlatform platform { get; set; }
        public static string streamingAssetsPath { get; set; }
        public static string persistentDataPath { get; set; }
        public static NetworkReachability internetReachability { get; set; }
        public static int targetFrameRate { get; set; }
        public static string unityVersion { get { return "2019.4.0f1"; } }

        // Stand-in only: whether Quit was called, and the URLs OpenURL was given, in order.
        public static bool QuitCalled { get; private set; }
        public static readonly List<string> OpenedURLs = new List<string>();

        static Application() { ResetDefaults(); }

        public static void Quit() { QuitCalled = true; }
        public static void OpenURL(string url) { OpenedURLs.Add(url); }

        internal static void ResetDefaults()
        {
            platform = RuntimePlatform.Android;
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            QuitCalled = false;
            OpenedURLs.Clear();
        }
    }

    public static class Screen
    {
        public static int width { get; set; } = 720;
        public static int height { get; set; } = 1280;
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; }
    }

    public static class Handheld
    {
        // Stand-in only: how often the device was asked to vibrate.
        public static int VibrateCount { get; set; }

        public static void Vibrate() { VibrateCount++; }
    }

    public enum TouchPhase
    {
        Began,
        Moved
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public class Gyroscope
    {
        public bool enabled { get; set; }

        // Settable: the host or a test turns the device.
        public Quaternion attitude { get; set; } = Quaternion.identity;
    }

    // Touches, axes and the gyro are what the host or a test sets (SetTouches, SetAxis, gyro.attitude).
    public static class Input
    {
        static Touch[] s_Touches = new Touch[0];
        static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();

        public static bool multiTouchEnabled { get; set; } = true;
        public static Gyroscope gyro { get; private set; } = new Gyroscope();

        // With multi-touch off only the first finger is reported.
        public static int touchCount { get { return multiTouchEnabled ? s_Touches.Length : Math.Min(1, s_Touches.Length); } }

        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= touchCount)
            {
                throw new ArgumentException("Index out of bounds.");
            }
            return s_Touches[index];
        }

        public static float GetAxis(string axisName) { return s_Axes.TryGetValue(axisName, out float v) ? v : 0f; }

        // Stand-in only: the fingers now on the screen (none after SetTouches()).
        public static void SetTouches(params Touch[] touches) { s_Touches = touches ?? new Touch[0]; }

        // Stand-in only: an axis value, e.g. SetAxis("Mouse ScrollWheel", 0.1f).
        public static void SetAxis(string axisName, float value) { s_Axes[axisName] = value; }

        internal static void ResetInput()
        {
            s_Touches = new Touch[0];
            s_Axes.Clear();
            multiTouchEnabled = true;
            gyro = new Gyroscope();
        }
    }

    // Each message is one line on standard output, errors prefixed, and kept in Logged.
    public static class Debug
    {
        // Stand-in only: every line written, in order (cleared by EngineHost.Reset).
        public static readonly List<string> Logged = new List<string>();

        public static void Log(object message) { Write(string.Empty, message); }
        public static void LogError(object message) { Write("[Error] ", message); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }

        public static void LogException(Exception exception)
        {
            string where = exception.StackTrace == null ? string.Empty : " " + exception.StackTrace.Split('\n')[0].Trim();
            Write("[Exception] ", exception.GetType().FullName + ": " + exception.Message + where);
        }

        static void Write(string prefix, object message)
        {
            string line = prefix + (message == null ? "Null" : message.ToString());
            lock (Logged)
            {
                Logged.Add(line);
                Console.Out.WriteLine(line);
            }
        }
    }

    // Kept in <persistentDataPath>/playerprefs.json, a JSON object of key to string value, written on every change.
    public static class PlayerPrefs
    {
        static Dictionary<string, string> s_Values;
        static string s_File;

        static Dictionary<string, string> Values
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "playerprefs.json");
                if (s_Values == null || s_File != file)
                {
                    s_File = file;
                    s_Values = File.Exists(file)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file))
                        : new Dictionary<string, string>();
                }
                return s_Values;
            }
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out string v) ? v : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
            Directory.CreateDirectory(Path.GetDirectoryName(s_File));
            File.WriteAllText(s_File, JsonSerializer.Serialize(s_Values));
        }
    }

    public enum HideFlags
    {
        HideInHierarchy = 1,
        DontSave = 52
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponentAttribute : Attribute
    {
        internal readonly Type m_Type;

        public RequireComponentAttribute(Type requiredComponent) { m_Type = requiredComponent; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }
}
