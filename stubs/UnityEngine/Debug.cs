// Stand-in for UnityEngine.Debug and LogType (Unity 4): each log is one line on standard error, and goes to the
// callback that Application.RegisterLogCallback set. Drawing helpers do nothing.
using System;

namespace UnityEngine
{
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Debug
    {
        /// <summary>
        /// Always true here; Unity gives true only in the editor and in development builds.
        /// </summary>
        public static bool isDebugBuild { get { return true; } }

        public static void Log(object message) { Write(LogType.Log, message); }
        /// <summary>
        /// The context object is ignored; Unity uses it to highlight that object in the editor
        /// console.
        /// </summary>
        public static void Log(object message, Object context) { Write(LogType.Log, message); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogWarning(object message, Object context) { Write(LogType.Warning, message); }
        public static void LogError(object message) { Write(LogType.Error, message); }
        public static void LogError(object message, Object context) { Write(LogType.Error, message); }
        public static void LogException(Exception exception) { Write(LogType.Exception, exception); }
        public static void LogException(Exception exception, Object context) { Write(LogType.Exception, exception); }

        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
        /// <summary>
        /// Does nothing; Unity pauses the editor.
        /// </summary>
        public static void Break() { }

        [ThreadStatic] static bool inCallback;

        static void Write(LogType type, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            string trace = message is Exception e ? e.StackTrace ?? "" : "";
            if (message is Exception ex) text = ex.GetType().Name + ": " + ex.Message;
            lock (typeof(Debug)) Console.Error.WriteLine("[" + type + "] " + text.Replace("\n", "\\n") + (trace.Length > 0 ? " | " + trace.Replace(Environment.NewLine, " | ") : ""));
            Application.LogCallback cb = Application.logCallback;
            if (cb == null || inCallback) return;
            inCallback = true;
            try { cb(text, trace, type); }
            catch (Exception x) { Console.Error.WriteLine("[Exception] in log callback: " + x.Message); }
            finally { inCallback = false; }
        }
    }
}
