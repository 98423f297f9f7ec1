// Stand-in for the game engine's message dispatch: lifecycle and SendMessage calls found by reflection,
// written from the game's callers, not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, Dictionary<string, List<MethodInfo>>> s_Cache = new Dictionary<Type, Dictionary<string, List<MethodInfo>>>();

        static bool IsEngineBase(Type t)
        {
            return t == typeof(MonoBehaviour) || t == typeof(ScriptableObject) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(Object) || t == typeof(object);
        }

        // every instance method of the class chain by name, most derived first, overridden ones once
        internal static List<MethodInfo> Methods(Type type, string name)
        {
            Dictionary<string, List<MethodInfo>> map;
            lock (s_Cache)
            {
                if (!s_Cache.TryGetValue(type, out map))
                {
                    map = new Dictionary<string, List<MethodInfo>>();
                    HashSet<MethodInfo> seen = new HashSet<MethodInfo>();
                    for (Type t = type; t != null && !IsEngineBase(t); t = t.BaseType)
                    {
                        foreach (MethodInfo m in t.GetMethods(Flags))
                        {
                            if (m.IsGenericMethodDefinition) continue;
                            MethodInfo b = m.GetBaseDefinition();
                            if (!seen.Add(b)) continue;
                            List<MethodInfo> l;
                            if (!map.TryGetValue(m.Name, out l)) map[m.Name] = l = new List<MethodInfo>();
                            l.Add(m);
                        }
                    }
                    s_Cache[type] = map;
                }
            }
            List<MethodInfo> list;
            return map.TryGetValue(name, out list) ? list : null;
        }

        // a message method without parameters (lifecycle)
        internal static MethodInfo Find0(Type type, string name)
        {
            List<MethodInfo> list = Methods(type, name);
            if (list != null)
                foreach (MethodInfo m in list) if (m.GetParameters().Length == 0) return m;
            return null;
        }

        // the lifecycle messages of a class, looked up once
        internal enum Life { Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy, Count }
        static readonly Dictionary<Type, MethodInfo[]> s_Life = new Dictionary<Type, MethodInfo[]>();
        internal static MethodInfo Lifecycle(Type type, Life message)
        {
            MethodInfo[] ms;
            lock (s_Life)
            {
                if (!s_Life.TryGetValue(type, out ms))
                {
                    ms = new MethodInfo[(int)Life.Count];
                    for (int i = 0; i < ms.Length; i++) ms[i] = Find0(type, ((Life)i).ToString());
                    s_Life[type] = ms;
                }
            }
            return ms[(int)message];
        }

        // the overload that fits the argument; falls back to a zero-parameter one
        internal static MethodInfo FindMethod(Type type, string name, object value, bool hasValue)
        {
            List<MethodInfo> list = Methods(type, name);
            if (list == null) return null;
            if (hasValue)
            {
                foreach (MethodInfo m in list)
                {
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length != 1) continue;
                    Type pt = ps[0].ParameterType;
                    if (value == null ? (!pt.IsValueType || Nullable.GetUnderlyingType(pt) != null) : pt.IsInstanceOfType(value)) return m;
                }
            }
            foreach (MethodInfo m in list) if (m.GetParameters().Length == 0) return m;
            if (!hasValue)
            {
                foreach (MethodInfo m in list)
                {
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 1 && (!ps[0].ParameterType.IsValueType || ps[0].IsOptional)) return m;
                }
            }
            return null;
        }

        // calls and logs exceptions like the engine; a coroutine method is started
        internal static object Call(Component target, MethodInfo m, object value)
        {
            ParameterInfo[] ps = m.GetParameters();
            object[] args = null;
            if (ps.Length == 1) args = new object[] { value ?? (ps[0].IsOptional ? ps[0].DefaultValue : null) };
            object result = null;
            try { result = m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
            catch (ArgumentException e) { Debug.LogError("Failed to call function " + m.Name + " of class " + target.GetType().Name + ": " + e.Message); return null; }
            IEnumerator routine = result as IEnumerator;
            MonoBehaviour mb = target as MonoBehaviour;
            if (routine != null && mb != null && !mb.m_Destroyed && mb.gameObject.activeInHierarchy) Coroutines.Start(mb, routine, m.Name);
            return result;
        }

        // sends to every component of one object; returns whether someone received it
        internal static bool SendTo(GameObject go, string name, object value, bool hasValue)
        {
            if (go == null || go.m_Destroyed || !go.activeInHierarchy) return false;
            bool received = false;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c.m_Destroyed) continue;
                MethodInfo m = FindMethod(c.GetType(), name, value, hasValue);
                if (m == null) continue;
                received = true;
                Call(c, m, value);
            }
            return received;
        }

        static void NoReceiver(bool received, string name, SendMessageOptions options)
        {
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        internal static void Send(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
        {
            NoReceiver(SendTo(go, name, value, hasValue), name, options);
        }
        static bool BroadcastRec(GameObject go, string name, object value, bool hasValue)
        {
            if (!go.activeInHierarchy) return false;
            bool r = SendTo(go, name, value, hasValue);
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
                if (BroadcastRec(child.m_GameObject, name, value, hasValue)) r = true;
            return r;
        }

        // engine messages (OnTriggerEnter, OnMouseDown...): to every component, even disabled ones
        internal static void SendEngine(GameObject go, string name, object value)
        {
            if (go == null || go.m_Destroyed || !go.activeInHierarchy) return;
            SendTo(go, name, value, value != null);
        }
    }
}
