// Stand-in for the game engine's Debug: log lines written through EngineHost.Log,
// written from the game's callers, not the engine.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static bool isDebugBuild { get { return false; } }

        static string Text(object message) { return message == null ? "Null" : message.ToString(); }

        public static void Log(object message) { EngineHost.Log(Text(message)); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { EngineHost.Log("[warning] " + Text(message)); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { EngineHost.Log("[error] " + Text(message)); }
        public static void LogException(Exception exception) { EngineHost.Log("[error] " + exception); }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
    }
}
