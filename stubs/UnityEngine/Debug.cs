// Stand-in for Unity's Debug (log lines go to standard output) and Gizmos (editor drawing: kept values, draws nothing).
using System;

namespace UnityEngine
{
    public static class Debug
    {
        static readonly object gate = new object();
        static void Write(string prefix, object message)
        {
            lock (gate) Console.Out.WriteLine(prefix + (message == null ? "Null" : message.ToString()));
        }
        public static void Log(object message) => Write("", message);
        public static void LogWarning(object message) => Write("Warning: ", message);
        public static void LogError(object message) => Write("Error: ", message);
        public static void LogException(Exception exception) => Write("Exception: ", exception);
        /// <summary>
        /// Draws nothing here, while Unity draws the line in the Scene view of the editor.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawIcon(Vector3 center, string name, bool allowScaling) { }
    }
}
