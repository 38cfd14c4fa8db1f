// Stand-in for the Unity engine (UnityEngine): logging, the application and device, preferences,
// screen, input and the script attributes. A desktop player that is always online; no real devices.
// Written from the game's calls, not Unity's code.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4,
    }

    /// <summary>Writes to the console; listeners of Application.logMessageReceived see every line.</summary>
    public static class Debug
    {
        private static void Write(LogType type, string text, string stack)
        {
            Console.WriteLine((type == LogType.Log ? string.Empty : "[" + type + "] ") + text);
            Application.Report(text, stack, type);
        }

        public static void Log(object message) { Write(LogType.Log, Convert.ToString(message), string.Empty); }
        public static void LogWarning(object message) { Write(LogType.Warning, Convert.ToString(message), string.Empty); }
        public static void LogError(object message) { Write(LogType.Error, Convert.ToString(message), string.Empty); }

        public static void LogException(Exception exception)
        {
            Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? string.Empty);
        }

        /// <summary>
        /// The drawing calls and Break do nothing in this stub, unlike Unity, where the lines show
        /// in the editor's Scene view and Break pauses the editor.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void Break() { }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsWebPlayer = 5,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2,
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        /// <summary>The Data folder; the Player sets it, by default the Data folder beside SelneRo.sln.</summary>
        public static string dataPath { get; set; } = FindDataFolder();

        /// <summary>
        /// Both values are fixed in this stub, unlike Unity, which reports the platform the game
        /// actually runs on and the device's current connection.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

        /// <summary>
        /// This only logs a line, unlike Unity, where Quit closes the player.
        /// </summary>
        public static void Quit() { Debug.Log("Application.Quit"); }

        internal static void Report(string condition, string stack, LogType type)
        {
            if (logMessageReceived != null) logMessageReceived(condition, stack, type);
        }

        private static string FindDataFolder()
        {
            for (DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
            {
                if (File.Exists(Path.Combine(dir.FullName, "SelneRo.sln"))) return Path.Combine(dir.FullName, "Data");
            }
            return Path.Combine(Directory.GetCurrentDirectory(), "Data");
        }
    }

    /// <summary>Kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        /// <summary>
        /// Nothing is written to disk, unlike Unity, where saved preferences are still there at the
        /// next run.
        /// </summary>
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static void SetString(string key, string value) { values[key] = value; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static string GetString(string key) { return GetString(key, string.Empty); }
        public static string GetString(string key, string defaultValue) { object v; return values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { object v; return values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
        public static void DeleteAll() { values.Clear(); }
    }

    public static class SystemInfo
    {
        /// <summary>One identifier per machine and user, as on a real device.</summary>
        public static string deviceUniqueIdentifier
        {
            get { return "device-" + Convert.ToHexStringLower(System.Security.Cryptography.SHA256.HashData(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName)), 0, 4); }
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1280 by 720 here, unlike Unity, which gives the current screen or
        /// window size.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }

    public enum KeyCode
    {
        None = 0,
        Alpha4 = 52,
        Alpha5 = 53,
        Alpha6 = 54,
        O = 111,
        R = 114,
        S = 115,
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4,
    }

    public struct Touch
    {
        public TouchPhase phase { get; set; }
        public Vector2 position { get; set; }
    }

    /// <summary>No keyboard, mouse or touch screen: nothing is ever pressed.</summary>
    public static class Input
    {
        public static Vector3 mousePosition { get { return Vector3.zero; } }
        public static int touchCount { get { return 0; } }
        public static Touch GetTouch(int index) { return new Touch(); }
        public static bool GetKeyDown(KeyCode key) { return false; }
        public static bool GetKeyUp(KeyCode key) { return false; }
        public static bool GetMouseButton(int button) { return false; }
        public static bool GetMouseButtonDown(int button) { return false; }
        public static bool GetMouseButtonUp(int button) { return false; }
        public static float GetAxis(string axisName) { return 0f; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
        public AddComponentMenu(string menuName, int order) { }
    }

    /// <summary>
    /// A component that another needs on its object: adding the component (in the editor or by
    /// AddComponent) adds the required one first, unless the object has it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        private readonly Type required;

        public RequireComponent(Type requiredComponent) { required = requiredComponent; }

        /// <summary>The concrete component types that the type requires, its bases' included.</summary>
        internal static List<Type> Of(Type type)
        {
            List<Type> list = new List<Type>();
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (r.required != null && !r.required.IsAbstract) list.Add(r.required);
            }
            return list;
        }
    }



}
