// Stand-in for the game engine's Application: scene loading by name through the host's scene builders,
// paths and platform facts, written from the game's callers, not the engine.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        static string s_PersistentDataPath;

        internal static void Reset() { s_PersistentDataPath = null; }

        /// <summary>
        /// Fixed here at false and true, unlike Unity, where these follow whether the game runs in
        /// the editor and in play mode.
        /// </summary>
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }

        public static string persistentDataPath
        {
            get
            {
                if (s_PersistentDataPath == null)
                {
                    string env = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                    s_PersistentDataPath = string.IsNullOrEmpty(env) ? Path.Combine(Directory.GetCurrentDirectory(), "persistent") : env;
                }
                try { Directory.CreateDirectory(s_PersistentDataPath); } catch (Exception) { }
                return s_PersistentDataPath;
            }
        }

        public static string loadedLevelName { get { return Engine.s_LoadedLevelName; } }
        public static int loadedLevel { get { return Engine.s_LoadedLevel; } }

        public static void LoadLevel(string name) { Engine.RequestLoad(name); }
        public static void LoadLevel(int index)
        {
            string name = Engine.SceneName(index);
            if (name == null) { Debug.LogError("Level with index " + index + " couldn't be loaded because it has not been added to the build settings."); return; }
            Engine.RequestLoad(name);
        }
        public static AsyncOperation LoadLevelAsync(string levelName) { return Engine.RequestLoadAsync(levelName); }

        /// <summary>
        /// Only writes a log line, unlike Unity, which opens the URL in the system browser.
        /// </summary>
        public static void OpenURL(string url) { EngineHost.Log("[engine] OpenURL " + url); }
    }
}
