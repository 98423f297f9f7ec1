// Stand-in for the game engine's GameObject: components, activation, tags, lookups and messages,
// written from the game's callers, not the engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal bool m_IsAsset;             // prefab asset: never in the scene, never receives messages
        internal bool m_DontDestroyOnLoad;
        string m_Tag = "Untagged";
        /// <summary>
        /// This stub stores any int as the layer, unlike Unity, whose layer property rejects a
        /// value outside 0 to 31 with an error.
        /// </summary>
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, null) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            m_IsAsset = Engine.s_BuildingPrefab > 0;
            bool rect = false;
            if (components != null) foreach (Type t in components) if (t == typeof(RectTransform)) rect = true;
            m_Transform = rect ? new RectTransform() : new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            Engine.RegisterGameObject(this);
            Engine.RegisterComponent(m_Transform);
            if (components != null)
                foreach (Type t in components)
                    if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        // internal constructor used by Instantiate: no component, no registration
        internal GameObject(bool bare) { }

        public Transform transform { get { return m_Transform; } }
        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return m_ActiveSelf; } }
        // active in the tree, prefab assets included (used by lookups on assets)
        internal bool ActiveInTree
        {
            get
            {
                for (Transform t = m_Transform; t != null; t = t.m_Parent)
                    if (!t.m_GameObject.m_ActiveSelf) return false;
                return true;
            }
        }
        public bool activeInHierarchy { get { return !m_Destroyed && !m_IsAsset && ActiveInTree; } }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            bool now = activeInHierarchy;
            if (was == now) return;
            if (now) Engine.ActivateTree(this); else Engine.DeactivateTree(this);
        }

        /// <summary>
        /// This setter takes any string and turns null into "Untagged", unlike Unity, which reports
        /// an error for a tag not defined in its tag manager.
        /// </summary>
        public string tag { get { return m_Tag; } set { m_Tag = value ?? "Untagged"; } }
        public bool CompareTag(string tag) { return m_Tag == tag; }

        // ---- components ----
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type componentType)
        {
            if (componentType == null || componentType.IsAbstract || !typeof(Component).IsAssignableFrom(componentType))
            {
                Debug.LogError("AddComponent asking for invalid type " + (componentType == null ? "null" : componentType.Name));
                return null;
            }
            if (componentType == typeof(RectTransform) || componentType == typeof(Transform))
            {
                if (componentType == typeof(RectTransform) && !(m_Transform is RectTransform)) m_Transform.ReplaceWithRect();
                return m_Transform;
            }
            foreach (object a in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                RequireComponent rc = (RequireComponent)a;
                foreach (Type req in new Type[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (req != null && GetComponent(req) == null) AddComponent(req);
            }
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            Engine.RegisterComponent(c);
            Serializer.FillNullSerializedFields(c);
            if (activeInHierarchy && Engine.s_SuspendAwake == 0) Engine.AwakeAndEnable(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }
        public Component GetComponent(string type)
        {
            foreach (Component c in m_Components)
                for (Type t = c.GetType(); t != null && t != typeof(Object); t = t.BaseType)
                    if (t.Name == type || t.FullName == type) return c;
            return null;
        }
        public T[] GetComponents<T>() { return Engine.Cast<T>(GetComponents(typeof(T))); }
        public Component[] GetComponents(Type type)
        {
            List<Component> list = new List<Component>();
            foreach (Component c in m_Components) if (type.IsInstanceOfType(c)) list.Add(c);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T), false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            List<Component> list = new List<Component>();
            CollectInChildren(type, includeInactive, list, true);
            return list.Count > 0 ? list[0] : null;
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return Engine.Cast<T>(GetComponentsInChildren(typeof(T), includeInactive)); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            List<Component> list = new List<Component>();
            CollectInChildren(type, includeInactive, list, false);
            return list.ToArray();
        }
        bool CollectInChildren(Type type, bool includeInactive, List<Component> list, bool firstOnly)
        {
            if (!includeInactive && !ActiveInTree) return false;
            foreach (Component c in m_Components)
                if (type.IsInstanceOfType(c)) { list.Add(c); if (firstOnly) return true; }
            foreach (Transform child in m_Transform.m_Children.ToArray())
                if (child.m_GameObject.CollectInChildren(type, includeInactive, list, firstOnly) && firstOnly) return true;
            return false;
        }

        public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }
        public Component GetComponentInParent(Type type)
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                if (!t.m_GameObject.ActiveInTree) continue;
                Component c = t.m_GameObject.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }

        // ---- messages ----
        public void SendMessage(string methodName) { Messages.Send(this, methodName, null, false, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { Messages.Send(this, methodName, value, true, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { Messages.Send(this, methodName, null, false, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { Messages.Send(this, methodName, value, true, options); }

        // ---- static lookups (active objects only) ----
        public static GameObject Find(string name)
        {
            if (name == null) return null;
            if (name.Contains("/"))
            {
                bool rooted = name.StartsWith("/");
                string path = rooted ? name.Substring(1) : name;
                int slash = path.IndexOf('/');
                string first = slash < 0 ? path : path.Substring(0, slash);
                string rest = slash < 0 ? null : path.Substring(slash + 1);
                foreach (GameObject go in Engine.LiveGameObjects())
                {
                    if (!go.activeInHierarchy || go.name != first) continue;
                    if (rooted && go.m_Transform.m_Parent != null) continue;
                    if (rest == null) return go;
                    Transform t = go.m_Transform.Find(rest);
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            foreach (GameObject go in Engine.LiveGameObjects())
                if (go.activeInHierarchy && go.name == name) return go;
            return null;
        }
        /// <summary>
        /// Tags here are plain string matches, so an undefined tag gives null from
        /// FindGameObjectWithTag and false from CompareTag. Unity throws for an undefined tag in
        /// FindGameObjectWithTag and logs an error in CompareTag.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in Engine.LiveGameObjects())
                if (go.activeInHierarchy && go.m_Tag == tag) return go;
            return null;
        }
    }
}
