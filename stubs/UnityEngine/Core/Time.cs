// Stand-in for the game engine's Time and Screen: deterministic clocks advanced by the frame loop,
// written from the game's callers, not the engine.
using System;

namespace UnityEngine
{
    public static class Time
    {
        internal static double s_Time, s_UnscaledTime, s_LevelLoadTime;
        internal static int s_FrameCount;
        internal static bool s_InStep;
        // the frame a wait started in: between two Steps (host code) counts as the frame just ended
        internal static int WaitFrame { get { return s_InStep ? s_FrameCount : s_FrameCount - 1; } }
        static float s_TimeScale = 1f;

        internal static void Reset()
        {
            s_Time = 0; s_UnscaledTime = 0; s_LevelLoadTime = 0; s_FrameCount = 0; s_TimeScale = 1f; s_InStep = false;
        }
        internal static void Advance()
        {
            s_Time += deltaTime;
            s_UnscaledTime += EngineHost.FrameStep;
            s_FrameCount++;
        }

        public static float time { get { return (float)s_Time; } }
        public static float deltaTime { get { return EngineHost.FrameStep * s_TimeScale; } }
        public static float unscaledDeltaTime { get { return EngineHost.FrameStep; } }
        public static float unscaledTime { get { return (float)s_UnscaledTime; } }
        public static float timeSinceLevelLoad { get { return (float)(s_Time - s_LevelLoadTime); } }
        public static int frameCount { get { return s_FrameCount; } }
        public static float timeScale
        {
            get { return s_TimeScale; }
            set { s_TimeScale = value < 0f ? 0f : value; }
        }
    }

    public static class Screen
    {
        internal static int s_Width = 1280, s_Height = 720;
        public static int width { get { return s_Width; } }
        public static int height { get { return s_Height; } }
    }
}
