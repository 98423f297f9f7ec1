// Stand-in for the game engine's Instantiate: a deep copy of a GameObject tree and of its components'
// fields, references inside the tree remapped to the copies. Written from the game's callers, not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        enum Kind { GameField, GameSerialized, Engine }
        static readonly Assembly s_EngineAssembly = typeof(Object).Assembly;

        internal static Object Instantiate(Object original, Transform parent, bool worldSpace, Vector3 position, Quaternion rotation, bool hasPosRot)
        {
            if (ReferenceEquals(original, null) || !original)
                throw new ArgumentException("The Object you want to instantiate is null.");
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject srcGo = original as GameObject;
            if (srcGo == null && original is Component) srcGo = ((Component)original).gameObject;
            if (srcGo == null)
            {
                if (original is ScriptableObject)
                {
                    ScriptableObject so = (ScriptableObject)Activator.CreateInstance(original.GetType(), true);
                    map[original] = so;
                    CopyFields(original, so, map);
                    so.name = original.name + "(Clone)";
                    return so;
                }
                Object copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }

            int first = Engine.ComponentCount;
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = CopyTree(srcGo, map, pairs);
            foreach (KeyValuePair<Component, Component> p in pairs) CopyFields(p.Key, p.Value, map);
            root.name = srcGo.name + "(Clone)";

            Transform rt = root.m_Transform, st = srcGo.m_Transform;
            if (parent != null && parent.m_Destroyed) parent = null;
            if (parent != null) { rt.m_Parent = parent; parent.m_Children.Add(rt); }
            if (hasPosRot) { rt.position = position; rt.rotation = rotation; }
            else if (parent == null || worldSpace) { rt.position = st.position; rt.rotation = st.rotation; }

            if (Engine.s_BuildingPrefab == 0 && Engine.s_SuspendAwake == 0) Engine.AwakeNew(first);
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject go = new GameObject(true);
            go.name = src.name;
            go.tag = src.tag;
            go.layer = src.layer;
            go.m_ActiveSelf = src.m_ActiveSelf;
            go.m_IsAsset = Engine.s_BuildingPrefab > 0;
            map[src] = go;

            Transform s = src.m_Transform;
            Transform t;
            if (s is RectTransform)
            {
                RectTransform sr = (RectTransform)s;
                RectTransform r = new RectTransform();
                r.m_AnchorMin = sr.m_AnchorMin; r.m_AnchorMax = sr.m_AnchorMax; r.m_SizeDelta = sr.m_SizeDelta; r.m_Pivot = sr.m_Pivot;
                t = r;
            }
            else t = new Transform();
            t.m_GameObject = go;
            t.m_LocalPosition = s.m_LocalPosition; t.m_LocalRotation = s.m_LocalRotation; t.m_LocalScale = s.m_LocalScale;
            go.m_Transform = t;
            go.m_Components.Add(t);
            map[s] = t;
            Engine.RegisterGameObject(go);
            Engine.RegisterComponent(t);

            foreach (Component c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.m_GameObject = go;
                if (c is Behaviour) ((Behaviour)n).m_Enabled = ((Behaviour)c).m_Enabled;
                if (c is Collider) ((Collider)n).m_Enabled = ((Collider)c).m_Enabled;
                go.m_Components.Add(n);
                Engine.RegisterComponent(n);
                map[c] = n;
                pairs.Add(new KeyValuePair<Component, Component>(c, n));
            }
            foreach (Transform child in s.m_Children)
            {
                GameObject cc = CopyTree(child.m_GameObject, map, pairs);
                cc.m_Transform.m_Parent = t;
                t.m_Children.Add(cc.m_Transform);
            }
            return go;
        }

        static bool IsCoreBase(Type t)
        {
            return Serializer.IsEngineBase(t) || t == typeof(Transform) || t == typeof(RectTransform);
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            for (Type t = src.GetType(); !IsCoreBase(t); t = t.BaseType)
            {
                bool engine = t.Assembly == s_EngineAssembly;
                foreach (FieldInfo f in t.GetFields(Flags))
                {
                    Kind kind = engine ? Kind.Engine
                        : (!f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true))) ? Kind.GameSerialized : Kind.GameField;
                    // Each field is copied whatever its kind, so unlike Unity, where Instantiate
                    // copies only serialized data, the clone here also takes values the engine
                    // would leave out. A private field without SerializeField holding a number,
                    // struct or string is copied as it is, and one holding an array or List is
                    // copied element by element. In Unity such a field keeps the value the new
                    // instance starts with.
                    try { f.SetValue(dst, CopyValue(f.GetValue(src), kind, f.GetValue(dst), map, 0)); }
                    catch (Exception) { }
                }
            }
        }

        static bool DeepCloneable(Type type)
        {
            if (!type.IsClass || typeof(Object).IsAssignableFrom(type) || typeof(Delegate).IsAssignableFrom(type)) return false;
            return Serializer.IsSerializableClass(type) || type.Assembly == s_EngineAssembly;
        }

        static object CopyValue(object v, Kind kind, object dstCurrent, Dictionary<object, object> map, int depth)
        {
            if (v == null) return null;
            Object o = v as Object;
            if (!ReferenceEquals(o, null)) { object m; return map.TryGetValue(o, out m) ? m : o; }
            Type type = v.GetType();
            if (type.IsValueType || v is string || type.IsPointer) return v;
            object seen;
            if (map.TryGetValue(v, out seen)) return seen;
            if (depth > 20) return v;

            Delegate d = v as Delegate;
            if (d != null)
            {
                if (kind != Kind.Engine) return dstCurrent;
                Delegate result = null;
                foreach (Delegate one in d.GetInvocationList())
                {
                    Delegate mapped = one;
                    object target;
                    if (one.Target is Object && map.TryGetValue(one.Target, out target))
                    {
                        try { mapped = Delegate.CreateDelegate(one.GetType(), target, one.Method); } catch (Exception) { mapped = one; }
                    }
                    result = Delegate.Combine(result, mapped);
                }
                map[v] = result;
                return result;
            }

            Array arr = v as Array;
            if (arr != null)
            {
                if (arr.Rank != 1) return v;
                Array copy = Array.CreateInstance(type.GetElementType(), arr.Length);
                map[v] = copy;
                for (int i = 0; i < arr.Length; i++) copy.SetValue(CopyValue(arr.GetValue(i), kind, null, map, depth + 1), i);
                return copy;
            }
            if (Serializer.IsList(type))
            {
                IList src = (IList)v;
                IList copy = (IList)Activator.CreateInstance(type, src.Count);
                map[v] = copy;
                foreach (object e in src) copy.Add(CopyValue(e, kind, null, map, depth + 1));
                return copy;
            }
            if (kind == Kind.Engine && v is IDictionary && type.GetConstructor(Type.EmptyTypes) != null)
            {
                IDictionary src = (IDictionary)v;
                IDictionary copy = (IDictionary)Activator.CreateInstance(type);
                map[v] = copy;
                foreach (DictionaryEntry e in src)
                    copy[CopyValue(e.Key, kind, null, map, depth + 1)] = CopyValue(e.Value, kind, null, map, depth + 1);
                return copy;
            }
            if (kind != Kind.GameField && DeepCloneable(type))
            {
                object copy = RuntimeHelpers.GetUninitializedObject(type);
                map[v] = copy;
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    bool engine = t.Assembly == s_EngineAssembly;
                    foreach (FieldInfo f in t.GetFields(Flags))
                    {
                        Kind k = engine ? Kind.Engine
                            : (!f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true))) ? Kind.GameSerialized : Kind.GameField;
                        try { f.SetValue(copy, CopyValue(f.GetValue(v), k, null, map, depth + 1)); }
                        catch (Exception) { }
                    }
                }
                return copy;
            }
            if (kind == Kind.Engine) return v;
            // Unlike Unity, which leaves a reference field it does not copy as the new instance
            // set it, this stub uses the new instance's own value only when that is not null.
            // Otherwise the clone gets the source's object, shared by both. This applies to a
            // field that is not serialized or whose class is not deep-copied.
            return dstCurrent ?? v;
        }
    }
}
