// Stand-in for the game engine's base object: identity, destroyed-equals-null, Destroy/Instantiate/Find,
// written from the game's callers, not the engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int s_NextInstanceID = 0;
        int m_InstanceID;
        string m_Name = "";
        internal bool m_Destroyed;          // really gone: == null from now on

        public Object() { m_InstanceID = ++s_NextInstanceID; }

        internal void NewInstanceID() { m_InstanceID = ++s_NextInstanceID; }

        public virtual string name { get { return m_Name; } set { m_Name = value ?? ""; } }
        public int GetInstanceID() { return m_InstanceID; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }

        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            if (xn && yn) return true;
            if (xn || yn) return false;
            return ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) { return !(x == y); }
        public static implicit operator bool(Object exists) { return !IsNull(exists); }

        public override bool Equals(object other)
        {
            if (other == null) return m_Destroyed;
            return ReferenceEquals(this, other);
        }
        public override int GetHashCode() { return m_InstanceID; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        // ---- destruction ----
        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            Engine.QueueDestroy(obj, t);
        }
        public static void DestroyObject(Object obj, float t) { Destroy(obj, t); }
        public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) Engine.DestroyNow(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go == null && target is Component) go = ((Component)target).gameObject;
            if (go == null) return;
            // Sets the flag on the topmost ancestor's GameObject, so a child object or a component
            // on a child also keeps its whole hierarchy across loads; Unity only accepts root
            // objects and only warns for a child.
            go.transform.root.gameObject.m_DontDestroyOnLoad = true;
        }

        // ---- instantiation ----
        public static Object Instantiate(Object original) { return Cloner.Instantiate(original, null, false, Vector3.zero, Quaternion.identity, false); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Instantiate(original, null, false, position, rotation, true); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }

        // a plain memberwise copy for assets (materials...) that are not scene objects
        internal Object ShallowCopy()
        {
            Object copy = (Object)MemberwiseClone();
            copy.NewInstanceID();
            copy.m_Destroyed = false;
            return copy;
        }

        // ---- finding ----
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<Object> list = Engine.FindObjects(typeof(T), true);
            T[] result = new T[list.Count];
            for (int i = 0; i < list.Count; i++) result[i] = (T)list[i];
            return result;
        }
        public static Object FindObjectOfType(Type type)
        {
            List<Object> list = Engine.FindObjects(type, false);
            return list.Count > 0 ? list[0] : null;
        }
        // an array of the asked type, as the engine's (callers cast it: `as UIButton[]`)
        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> list = Engine.FindObjects(type, true);
            Object[] result = (Object[])Array.CreateInstance(type, list.Count);
            list.CopyTo(result);
            return result;
        }
    }
}
