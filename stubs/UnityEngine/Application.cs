// Stand-in for Unity's Application and Debug. Both data paths are the folder the start chooses;
// Quit ends the start's loop; Debug prints to the error console.
using System;

namespace UnityEngine {
    public static class Application {
        static string folder;
        static Application() { StandIn.Engine.Resetting += () => targetFrameRate = -1; }
        /// <summary>The folder for the game's data; the start sets it from its setting.</summary>
        public static string dataPath {
            get => folder ??= System.IO.Path.Combine(System.IO.Path.GetTempPath(), "busgame");
            set => folder = value;
        }
        public static string persistentDataPath => dataPath;
        public static string version => "1.0";
        public static int targetFrameRate { get; set; } = -1;
        public static void Quit() => StandIn.Engine.QuitRequested = true;
    }

    public static class Debug {
        public static bool isDebugBuild => false;
        /// <summary>The start and the tests may turn the log off.</summary>
        public static bool enabled = true;
        public static void Log(object message) { if (enabled) Console.Error.WriteLine(message); }
        public static void LogError(object message) { if (enabled) Console.Error.WriteLine("error: " + message); }
        public static void LogException(Exception e) { if (enabled) Console.Error.WriteLine("exception: " + e); }
        public static void LogWarningFormat(string format, params object[] args) { if (enabled) Console.Error.WriteLine("warning: " + string.Format(format, args)); }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0) { }
    }
}
