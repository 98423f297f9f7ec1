// Stand-in for the game engine's Resources, TextAsset and ScriptableObject: files under
// <folder of UnityEngine.dll>/Resources/ and prefab builders registered by the host. Written from the game's callers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        internal byte[] m_Bytes = new byte[0];
        public TextAsset() { }
        public string text
        {
            get
            {
                int skip = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_Bytes, skip, m_Bytes.Length - skip);
            }
        }
        public override string ToString() { return text; }
    }

    public class ScriptableObject : Object
    {
        internal static readonly List<ScriptableObject> s_Live = new List<ScriptableObject>();

        public ScriptableObject() { s_Live.Add(this); }

        internal void OnDestroyed()
        {
            s_Live.Remove(this);
            // Only OnDestroy is called here, whereas Unity calls OnDisable on a ScriptableObject
            // before OnDestroy.
            System.Reflection.MethodInfo m = Messages.Find0(GetType(), "OnDestroy");
            if (m != null) try { m.Invoke(this, null); } catch (Exception e) { Debug.LogException(e.InnerException ?? e); }
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = Create(type);
            so.SendCreated();
            return so;
        }
        internal static ScriptableObject Create(Type type)
        {
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            Serializer.FillNullSerializedFields(so);
            return so;
        }
        internal void SendCreated()
        {
            Type type = GetType();
            foreach (string msg in new string[] { "Awake", "OnEnable" })
            {
                System.Reflection.MethodInfo m = Messages.Find0(type, msg);
                if (m != null) try { m.Invoke(this, null); } catch (Exception e) { Debug.LogException(e.InnerException ?? e); }
            }
        }
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Func<GameObject>> s_PrefabBuilders = new Dictionary<string, Func<GameObject>>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        static readonly string[] s_TextExtensions = { ".txt", ".json", ".csv", ".bytes", ".xml", ".html", ".htm", ".yaml" };

        internal static void Reset() { s_PrefabBuilders.Clear(); s_Cache.Clear(); }
        internal static void RegisterPrefab(string path, Func<GameObject> build) { s_PrefabBuilders[Norm(path)] = build; s_Cache.Remove(Norm(path) + "|prefab"); }

        static string Norm(string path) { return (path ?? "").Replace('\\', '/').Trim('/'); }
        internal static string Root { get { return Path.Combine(Path.GetDirectoryName(typeof(Object).Assembly.Location), "Resources"); } }

        static string FindFile(string path, string[] extensions)
        {
            string baseName = Path.Combine(Root, path);
            if (extensions != null)
            {
                foreach (string ext in extensions) if (File.Exists(baseName + ext)) return baseName + ext;
                return null;
            }
            string dir = Path.GetDirectoryName(baseName), file = Path.GetFileName(baseName);
            if (!Directory.Exists(dir)) return null;
            foreach (string f in Directory.GetFiles(dir, file + ".*"))
                if (!f.EndsWith(".meta", StringComparison.OrdinalIgnoreCase) && Path.GetFileNameWithoutExtension(f) == file) return f;
            return null;
        }

        static GameObject Prefab(string path)
        {
            Object cached;
            if (s_Cache.TryGetValue(path + "|prefab", out cached) && cached) return (GameObject)cached;
            Func<GameObject> build;
            if (!s_PrefabBuilders.TryGetValue(path, out build)) return null;
            GameObject go = null;
            Engine.s_BuildingPrefab++;
            try { go = build(); }
            catch (Exception e) { Debug.LogException(e); }
            finally { Engine.s_BuildingPrefab--; }
            if (go == null) return null;
            MarkAsset(go);
            s_Cache[path + "|prefab"] = go;
            return go;
        }
        static void MarkAsset(GameObject go)
        {
            go.m_IsAsset = true;
            foreach (Transform t in go.m_Transform.m_Children) MarkAsset(t.m_GameObject);
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance ?? typeof(Object);
            path = Norm(path);
            // prefabs
            if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject prefab = Prefab(path);
                if (prefab != null)
                {
                    if (typeof(Component).IsAssignableFrom(type)) return prefab.GetComponent(type);
                    return prefab;
                }
                if (type != typeof(Object)) return null;
            }
            string key = path + "|" + type.FullName;
            Object cached;
            if (s_Cache.TryGetValue(key, out cached) && cached) return cached;
            Object result = null;
            try
            {
                if (type == typeof(Object) || type == typeof(TextAsset))
                {
                    string file = FindFile(path, s_TextExtensions);
                    if (file != null) result = new TextAsset { m_Bytes = File.ReadAllBytes(file), name = Path.GetFileNameWithoutExtension(file) };
                }
                else if (typeof(ScriptableObject).IsAssignableFrom(type))
                {
                    // ScriptableObjects are read from a JSON or text file with JsonUtility, not
                    // from Unity's serialized asset files, so a Resources asset must be present in
                    // one of these forms.
                    string file = FindFile(path, new string[] { ".json", ".asset.json", ".txt" });
                    if (file != null)
                    {
                        ScriptableObject so = ScriptableObject.Create(type);
                        JsonUtility.FromJsonOverwrite(File.ReadAllText(file), so);
                        so.name = Path.GetFileName(path);
                        so.SendCreated();
                        result = so;
                    }
                }
                else if (!type.IsAbstract && type.GetConstructor(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                {
                    // other assets (textures, materials, clips): a named placeholder when a file is there
                    string file = FindFile(path, null);
                    if (file != null)
                    {
                        // The result is an empty instance that holds only a name, with no pixels,
                        // mesh or audio data, unlike Unity, which loads the asset's content.
                        result = (Object)Activator.CreateInstance(type, true);
                        result.name = Path.GetFileName(path);
                    }
                }
            }
            catch (Exception e) { Debug.LogException(e); result = null; }
            if (result != null) s_Cache[key] = result;
            return result;
        }
        // every live object of the type: scene objects (inactive too) in creation order, then assets
        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            Object[] all = FindObjectsOfTypeAll(typeof(T));
            T[] result = new T[all.Length];
            for (int i = 0; i < all.Length; i++) result[i] = (T)all[i];
            return result;
        }
        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            List<Object> scene = new List<Object>(), assets = new List<Object>();
            if (type.IsAssignableFrom(typeof(GameObject)))
                foreach (GameObject go in Engine.LiveGameObjects()) (go.m_IsAsset ? assets : scene).Add(go);
            foreach (Component c in Engine.LiveComponents())
                if (type.IsInstanceOfType(c)) (c.m_GameObject.m_IsAsset ? assets : scene).Add(c);
            foreach (ScriptableObject so in ScriptableObject.s_Live)
                if (!so.m_Destroyed && type.IsInstanceOfType(so)) assets.Add(so);
            foreach (Object o in s_Cache.Values)
                if (o && !(o is GameObject) && !(o is ScriptableObject) && type.IsInstanceOfType(o) && !assets.Contains(o)) assets.Add(o);
            scene.AddRange(assets);
            return scene.ToArray();
        }

        public static void UnloadAsset(Object assetToUnload)
        {
            List<string> keys = new List<string>();
            // Only the cached load entries are dropped, so the next Load builds a new object and
            // this one stays usable, unlike Unity, which frees the asset from memory; cached
            // prefabs are never dropped.
            foreach (KeyValuePair<string, Object> kv in s_Cache) if ((object)kv.Value == assetToUnload && !kv.Key.EndsWith("|prefab")) keys.Add(kv.Key);
            foreach (string k in keys) s_Cache.Remove(k);
        }
        public static AsyncOperation UnloadUnusedAssets()
        {
            AsyncOperation op = new AsyncOperation();
            // The returned operation is already finished and nothing is freed, while Unity's
            // operation completes later after it has actually unloaded assets.
            op.m_IsDone = true; op.m_Progress = 1f;
            return op;
        }
    }
}
