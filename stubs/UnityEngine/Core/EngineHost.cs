// Stand-in for the game engine's player loop: object registry, lifecycle, destruction, scene loads and the
// frame order, driven by the host (play/ or a test) through EngineHost. Written from the game's callers.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        public static float FrameStep = 0.02f;
        public static Action<string> Log = Console.WriteLine;

        public static void Reset() { Engine.Reset(); ComponentsReset.Reset(); }
        public static void RegisterScene(string name, Action build) { Engine.RegisterScene(name, build); }
        public static void RegisterPrefab(string resourcePath, Func<GameObject> build) { Resources.RegisterPrefab(resourcePath, build); }
        public static void LoadScene(string name) { Engine.LoadSceneNow(name); }
        public static void Step() { Engine.Step(); }
        public static void Run(float seconds)
        {
            double end = Time.s_UnscaledTime + seconds - 1e-6;
            while (Time.s_UnscaledTime < end) Engine.Step();
        }

        public static void SetMousePosition(Vector3 screenPos) { Input.s_MousePosition = screenPos; }
        public static void SetMouseButton(int button, bool down) { if (button >= 0 && button < Input.s_Mouse.Length) Input.s_Mouse[button] = down; }
        public static void SetKey(KeyCode key, bool down) { if (down) Input.s_Keys.Add(key); else Input.s_Keys.Remove(key); }
        public static void SetTouches(params Touch[] touches) { Input.s_Touches = touches ?? new Touch[0]; }

        public static IEnumerable<GameObject> AllGameObjects
        {
            get
            {
                List<GameObject> list = new List<GameObject>();
                foreach (GameObject go in Engine.LiveGameObjects()) if (!go.m_IsAsset) list.Add(go);
                return list;
            }
        }
    }

    internal static class Engine
    {
        static List<GameObject> s_GameObjects = new List<GameObject>();
        static List<Component> s_Components = new List<Component>();
        internal static int s_SuspendAwake;      // > 0 while a scene builder runs: Awake waits for the end of the build
        internal static int s_BuildingPrefab;    // > 0 while a prefab builder runs: objects are assets

        sealed class PendingDestroy { public Object obj; public double due; }
        static List<PendingDestroy> s_Destroy = new List<PendingDestroy>();

        static readonly List<string> s_SceneNames = new List<string>();
        static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
        static string s_PendingScene;
        static readonly List<KeyValuePair<string, AsyncOperation>> s_AsyncLoads = new List<KeyValuePair<string, AsyncOperation>>();
        internal static string s_LoadedLevelName = "";
        internal static int s_LoadedLevel = 0;

        // ---- registry ----
        internal static void RegisterGameObject(GameObject go) { s_GameObjects.Add(go); }
        internal static void RegisterComponent(Component c) { s_Components.Add(c); }
        internal static IEnumerable<GameObject> LiveGameObjects()
        {
            foreach (GameObject go in s_GameObjects.ToArray()) if (!go.m_Destroyed) yield return go;
        }
        internal static Component[] LiveComponents()
        {
            List<Component> list = new List<Component>(s_Components.Count);
            foreach (Component c in s_Components) if (!c.m_Destroyed) list.Add(c);
            return list.ToArray();
        }
        // live components of a type, creation order (a copy: safe to change the scene while using it)
        internal static List<T> OfType<T>() where T : Component
        {
            List<T> list = new List<T>();
            foreach (Component c in s_Components) { T t = c as T; if (t != null && !c.m_Destroyed) list.Add(t); }
            return list;
        }
        internal static T[] Cast<T>(Component[] array)
        {
            T[] r = new T[array.Length];
            for (int i = 0; i < array.Length; i++) r[i] = (T)(object)array[i];
            return r;
        }

        internal static List<Object> FindObjects(Type type, bool all)
        {
            List<Object> list = new List<Object>();
            if (typeof(GameObject).IsAssignableFrom(type) || type == typeof(Object))
            {
                foreach (GameObject go in s_GameObjects)
                    if (!go.m_Destroyed && go.activeInHierarchy) { list.Add(go); if (!all) return list; }
                if (type != typeof(Object)) return list;
            }
            foreach (Component c in s_Components)
            {
                if (c.m_Destroyed || !type.IsInstanceOfType(c) || !c.m_GameObject.activeInHierarchy) continue;
                list.Add(c);
                if (!all) return list;
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type) || type == typeof(Object))
                foreach (ScriptableObject so in ScriptableObject.s_Live)
                    if (!so.m_Destroyed && type.IsInstanceOfType(so)) { list.Add(so); if (!all) return list; }
            return list;
        }

        // ---- lifecycle ----
        static void Invoke0(Component c, Messages.Life message)
        {
            MethodInfo m = Messages.Lifecycle(c.GetType(), message);
            if (m != null) Messages.Call(c, m, null);
        }

        internal static void AwakeAndEnable(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || mb.m_Destroyed) return;
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                Invoke0(mb, Messages.Life.Awake);
            }
            if (!mb.m_Destroyed && mb.m_Enabled && !mb.m_EnableSent && mb.m_GameObject.activeInHierarchy) SendEnable(mb);
        }
        internal static void SendEnable(MonoBehaviour mb)
        {
            if (mb.m_EnableSent) return;
            mb.m_EnableSent = true;
            Invoke0(mb, Messages.Life.OnEnable);
        }
        internal static void SendDisable(MonoBehaviour mb)
        {
            if (!mb.m_EnableSent) return;
            mb.m_EnableSent = false;
            Invoke0(mb, Messages.Life.OnDisable);
        }

        // the object just became active in the hierarchy: Awake/OnEnable down the active tree
        internal static void ActivateTree(GameObject root)
        {
            if (root.m_IsAsset) return;
            if (s_SuspendAwake > 0) { s_DeferredActivations.Add(root); return; }
            List<GameObject> objs = new List<GameObject>();
            CollectActive(root, objs, true);
            foreach (GameObject go in objs)
            {
                if (go.m_Destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.m_Components.ToArray())
                    if (!c.m_Destroyed && go.activeInHierarchy) AwakeAndEnable(c);
            }
        }
        // the object just left the active hierarchy: OnDisable and stop coroutines down the tree
        internal static void DeactivateTree(GameObject root)
        {
            List<GameObject> objs = new List<GameObject>();
            CollectActive(root, objs, true);
            foreach (GameObject go in objs)
                foreach (Component c in go.m_Components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb == null || mb.m_Destroyed) continue;
                    Coroutines.StopAll(mb);
                    SendDisable(mb);
                }
        }
        static void CollectActive(GameObject go, List<GameObject> list, bool isRoot)
        {
            if (!isRoot && !go.m_ActiveSelf) return;
            list.Add(go);
            foreach (Transform t in go.m_Transform.m_Children.ToArray()) CollectActive(t.m_GameObject, list, false);
        }

        // runs a builder with Awake deferred until the objects it made are complete (like a scene's deserialization)
        static readonly List<GameObject> s_DeferredActivations = new List<GameObject>();
        internal static void BuildDeferred(Action build)
        {
            int first = s_Components.Count;
            s_SuspendAwake++;
            try { build(); }
            catch (Exception e) { Debug.LogException(e); }
            finally { s_SuspendAwake--; }
            if (s_SuspendAwake > 0) return;
            AwakeNew(first);
            GameObject[] later = s_DeferredActivations.ToArray();
            s_DeferredActivations.Clear();
            foreach (GameObject go in later) if (!go.m_Destroyed && go.activeInHierarchy) ActivateTree(go);
        }
        // Awake/OnEnable for the components registered since index first, on active objects
        internal static void AwakeNew(int first)
        {
            List<Component> made = s_Components.GetRange(first, s_Components.Count - first);
            foreach (Component c in made)
                if (!c.m_Destroyed && c.m_GameObject.activeInHierarchy) AwakeAndEnable(c);
        }
        internal static int ComponentCount { get { return s_Components.Count; } }

        // ---- destruction ----
        internal static void QueueDestroy(Object obj, float t)
        {
            s_Destroy.Add(new PendingDestroy { obj = obj, due = t > 0f ? Time.s_Time + t : -1.0 });
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null || obj.m_Destroyed) return;
            if (obj is GameObject) DestroyGameObject((GameObject)obj);
            else if (obj is Transform) Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead. Destroying the transform component is not allowed.");
            else if (obj is Component) DestroyComponent((Component)obj);
            else
            {
                obj.m_Destroyed = true;
                if (obj is ScriptableObject) ((ScriptableObject)obj).OnDestroyed();
            }
        }

        static void DestroyComponent(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                if (mb.m_GameObject.activeInHierarchy) SendDisable(mb);
                Coroutines.StopAll(mb);
                if (mb.m_Awoken) Invoke0(mb, Messages.Life.OnDestroy);
            }
            c.m_Destroyed = true;
            if (c.m_GameObject != null) c.m_GameObject.m_Components.Remove(c);
        }

        static void DestroyGameObject(GameObject go)
        {
            List<GameObject> tree = new List<GameObject>();
            CollectAll(go, tree);
            if (go.activeInHierarchy) DeactivateTree(go);
            foreach (GameObject g in tree)
                foreach (Component c in g.m_Components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb == null || mb.m_Destroyed) continue;
                    Coroutines.StopAll(mb);
                    if (mb.m_Awoken) Invoke0(mb, Messages.Life.OnDestroy);
                }
            Transform parent = go.m_Transform.m_Parent;
            if (parent != null) parent.m_Children.Remove(go.m_Transform);
            go.m_Transform.m_Parent = null;
            foreach (GameObject g in tree)
            {
                g.m_Destroyed = true;
                foreach (Component c in g.m_Components) c.m_Destroyed = true;
            }
        }
        static void CollectAll(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform t in go.m_Transform.m_Children.ToArray()) CollectAll(t.m_GameObject, list);
        }

        static void ProcessDestroyQueue()
        {
            if (s_Destroy.Count == 0) return;
            List<PendingDestroy> now = new List<PendingDestroy>();
            List<PendingDestroy> later = new List<PendingDestroy>();
            foreach (PendingDestroy p in s_Destroy)
                if (p.due < 0 || Time.s_Time + 1e-5 >= p.due) now.Add(p); else later.Add(p);
            s_Destroy = later;
            foreach (PendingDestroy p in now) DestroyNow(p.obj);
        }

        static void Compact()
        {
            s_GameObjects.RemoveAll(g => g.m_Destroyed);
            s_Components.RemoveAll(c => c.m_Destroyed);
        }

        // ---- scenes ----
        internal static void RegisterScene(string name, Action build)
        {
            if (!s_Scenes.ContainsKey(name)) s_SceneNames.Add(name);
            s_Scenes[name] = build;
        }
        internal static string SceneName(int index) { return index >= 0 && index < s_SceneNames.Count ? s_SceneNames[index] : null; }

        internal static bool CheckScene(string name)
        {
            if (name != null && s_Scenes.ContainsKey(name)) return true;
            Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
            return false;
        }
        internal static void RequestLoad(string name)
        {
            if (CheckScene(name)) s_PendingScene = name;
        }
        internal static AsyncOperation RequestLoadAsync(string name)
        {
            AsyncOperation op = new AsyncOperation();
            if (!CheckScene(name)) { op.m_IsDone = true; op.m_Progress = 1f; return op; }
            s_AsyncLoads.Add(new KeyValuePair<string, AsyncOperation>(name, op));
            return op;
        }

        static void ProcessPendingLoads()
        {
            if (s_AsyncLoads.Count > 0)
            {
                KeyValuePair<string, AsyncOperation> first = s_AsyncLoads[0];
                // An allowed async load is done here all at once, at the next frame boundary,
                // unlike Unity, which loads in the background over several frames. The queue is
                // served strictly first-come, one entry per pass. So an entry held back by
                // allowSceneActivation also holds back every load queued after it.
                if (first.Value.allowSceneActivation)
                {
                    s_AsyncLoads.RemoveAt(0);
                    LoadSceneNow(first.Key);
                    first.Value.m_Progress = 1f;
                    first.Value.m_IsDone = true;
                }
                else first.Value.m_Progress = 0.9f;
            }
            if (s_PendingScene != null)
            {
                string name = s_PendingScene;
                s_PendingScene = null;
                LoadSceneNow(name);
            }
        }

        internal static void LoadSceneNow(string name)
        {
            if (!CheckScene(name)) return;
            // destroy the scene: every root not kept, prefab assets aside
            foreach (GameObject go in LiveGameObjects())
            {
                if (go.m_Destroyed || go.m_IsAsset || go.m_Transform.m_Parent != null || go.m_DontDestroyOnLoad) continue;
                DestroyNow(go);
            }
            s_Destroy.RemoveAll(p => p.obj.m_Destroyed);
            Compact();
            s_LoadedLevelName = name;
            s_LoadedLevel = s_SceneNames.IndexOf(name);
            Time.s_LevelLoadTime = Time.s_Time;
            BuildDeferred(s_Scenes[name]);
            foreach (Component c in LiveComponents())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.m_Destroyed || !mb.m_GameObject.activeInHierarchy) continue;
                List<MethodInfo> ms = Messages.Methods(mb.GetType(), "OnLevelWasLoaded");
                if (ms == null) continue;
                MethodInfo m = Messages.FindMethod(mb.GetType(), "OnLevelWasLoaded", s_LoadedLevel, true);
                if (m != null) Messages.Call(mb, m, s_LoadedLevel);
            }
            EngineHost.Log("[engine] Loaded scene " + name);
        }

        // ---- the frame ----
        internal static void Step()
        {
            Time.s_InStep = true;
            try { StepInner(); }
            finally { Time.s_InStep = false; }
        }
        static void StepInner()
        {
            ProcessPendingLoads();
            Input.BeginFrame();

            // Start
            foreach (Component c in LiveComponents())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.m_Started || mb.m_Destroyed || !mb.m_Awoken || !mb.IsRunning) continue;
                mb.m_Started = true;
                Invoke0(mb, Messages.Life.Start);
            }
            // FixedUpdate, physics
            CallAll(Messages.Life.FixedUpdate);
            // FixedUpdate (just above), this physics step and WaitForFixedUpdate coroutines each
            // run exactly once per Step here, whatever the frame time, unlike Unity, which runs
            // them zero or more times per frame on its own fixed timestep.
            Physics.Step();
            Coroutines.Resume(Coroutine.Wait.FixedUpdate);
            // mouse messages
            MouseEvents.Step();
            // Update
            CallAll(Messages.Life.Update);
            Invokes.Run();
            Coroutines.Resume(Coroutine.Wait.Frame);
            // engine components
            foreach (Component c in LiveComponents())
            {
                if (c.m_Destroyed || !c.IsRunning) continue;
                try { c.EngineTick(); }
                catch (Exception e) { Debug.LogException(e); }
            }
            CallAll(Messages.Life.LateUpdate);
            Coroutines.Resume(Coroutine.Wait.EndOfFrame);
            ProcessDestroyQueue();
            ProcessPendingLoads();
            Compact();
            Time.Advance();
        }

        static void CallAll(Messages.Life message)
        {
            // Update, FixedUpdate and LateUpdate reach scripts in component creation order here,
            // since OfType keeps registration order. Unity promises no order between scripts
            // unless one is set in its script execution order settings.
            foreach (MonoBehaviour mb in OfType<MonoBehaviour>())
            {
                MethodInfo m = Messages.Lifecycle(mb.GetType(), message);
                if (m == null || !mb.m_Started || mb.m_Destroyed || !mb.IsRunning) continue;
                Messages.Call(mb, m, null);
            }
        }

        // ---- reset ----
        internal static void Reset()
        {
            foreach (GameObject go in LiveGameObjects())
            {
                if (go.m_Destroyed || go.m_Transform.m_Parent != null) continue;
                try { DestroyNow(go); } catch (Exception e) { Debug.LogException(e); }
            }
            foreach (ScriptableObject so in ScriptableObject.s_Live.ToArray()) so.m_Destroyed = true;
            ScriptableObject.s_Live.Clear();
            s_GameObjects = new List<GameObject>();
            s_Components = new List<Component>();
            s_Destroy = new List<PendingDestroy>();
            s_SuspendAwake = 0; s_BuildingPrefab = 0; s_DeferredActivations.Clear();
            s_SceneNames.Clear(); s_Scenes.Clear();
            s_PendingScene = null; s_AsyncLoads.Clear();
            s_LoadedLevelName = ""; s_LoadedLevel = 0;
            EngineHost.FrameStep = 0.02f;
            Coroutines.Reset();
            Invokes.Reset();
            Time.Reset();
            Input.Reset();
            Physics.Reset();
            MouseEvents.Reset();
            Camera.s_Current = null;
            Resources.Reset();
            PlayerPrefs.Reset();
            Application.Reset();
        }
    }
}
