// Stand-in for the game engine's PlayerPrefs: kept in memory and in a line file under
// Application.persistentDataPath, written on every change. Written from the game's callers, not the engine.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> s_Values;
        const string FileName = "PlayerPrefs.txt";

        internal static void Reset() { s_Values = null; }

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, FileName); } }

        static Dictionary<string, object> Values
        {
            get
            {
                if (s_Values == null)
                {
                    s_Values = new Dictionary<string, object>();
                    try
                    {
                        string path = FilePath;
                        if (File.Exists(path))
                            foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
                            {
                                string[] parts = line.Split('\t');
                                if (parts.Length != 3) continue;
                                string key = Unescape(parts[1]), val = Unescape(parts[2]);
                                if (parts[0] == "i") s_Values[key] = int.Parse(val, CultureInfo.InvariantCulture);
                                else if (parts[0] == "f") s_Values[key] = float.Parse(val, CultureInfo.InvariantCulture);
                                else s_Values[key] = val;
                            }
                    }
                    catch (Exception e) { Debug.LogWarning("PlayerPrefs: could not read " + FilePath + ": " + e.Message); }
                }
                return s_Values;
            }
        }

        static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }
        static string Unescape(string s)
        {
            StringBuilder sb = new StringBuilder(s.Length);
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    char n = s[++i];
                    sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
                }
                else sb.Append(c);
            }
            return sb.ToString();
        }

        static void Write()
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, object> kv in Values)
            {
                string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                string val = kv.Value is float ? ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture)
                    : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
                sb.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(val)).Append('\n');
            }
            try
            {
                string path = FilePath, tmp = path + ".tmp";
                File.WriteAllText(tmp, sb.ToString(), Encoding.UTF8);
                File.Move(tmp, path, true);
            }
            catch (Exception e) { Debug.LogWarning("PlayerPrefs: could not write " + FilePath + ": " + e.Message); }
        }

        /// <summary>
        /// Every Set, DeleteKey and DeleteAll rewrites the whole file right away, while Unity keeps
        /// changes in memory until Save or quit and on Windows stores them in the registry rather
        /// than a text file.
        /// </summary>
        public static void SetInt(string key, int value) { Values[key] = value; Write(); }
        public static void SetFloat(string key, float value) { Values[key] = value; Write(); }
        public static void SetString(string key, string value) { Values[key] = value ?? ""; Write(); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { object v; return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { object v; return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { object v; return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { if (Values.Remove(key)) Write(); }
        public static void DeleteAll() { Values.Clear(); Write(); }
        public static void Save() { Write(); }
    }
}
