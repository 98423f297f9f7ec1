// Stand-in for the game engine's Transform and RectTransform: a parent/child tree with local and world
// position, rotation and scale, written from the game's callers, not the engine.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        internal Vector3 m_LocalPosition = Vector3.zero;
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Vector3 m_LocalScale = Vector3.one;

        internal Transform() { }

        // ---- local ----
        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
        public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
        public Vector3 localEulerAngles { get { return m_LocalRotation.eulerAngles; } set { m_LocalRotation = Quaternion.Euler(value); } }

        // ---- world ----
        public Vector3 position
        {
            get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
            set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
            set { m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 lossyScale
        {
            get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
        public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation(Vector3.up, value); } }
        public Vector3 right { get { return rotation * Vector3.right; } set { rotation = Quaternion.FromToRotation(Vector3.right, value); } }

        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                Matrix4x4 local = Matrix4x4.TRS(m_LocalPosition, m_LocalRotation, m_LocalScale);
                return m_Parent == null ? local : m_Parent.localToWorldMatrix * local;
            }
        }

        public Vector3 TransformPoint(Vector3 position)
        {
            Vector3 p = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, position);
            return m_Parent == null ? p : m_Parent.TransformPoint(p);
        }
        public Vector3 InverseTransformPoint(Vector3 position)
        {
            Vector3 p = m_Parent == null ? position : m_Parent.InverseTransformPoint(position);
            p = Quaternion.Inverse(m_LocalRotation) * (p - m_LocalPosition);
            return new Vector3(Div(p.x, m_LocalScale.x), Div(p.y, m_LocalScale.y), Div(p.z, m_LocalScale.z));
        }
        static float Div(float a, float b) { return b == 0f ? 0f : a / b; }
        public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }

        // ---- moving ----
        public void Translate(Vector3 translation) { Translate(translation, Space.Self); }
        public void Translate(Vector3 translation, Space relativeTo)
        {
            if (relativeTo == Space.World) position += translation;
            else position += TransformDirection(translation);
        }
        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }

        public void Rotate(Vector3 eulerAngles) { Rotate(eulerAngles, Space.Self); }
        public void Rotate(Vector3 eulerAngles, Space relativeTo)
        {
            Quaternion q = Quaternion.Euler(eulerAngles);
            if (relativeTo == Space.Self) m_LocalRotation = m_LocalRotation * q;
            else rotation = q * rotation;
        }
        public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(new Vector3(xAngle, yAngle, zAngle), Space.Self); }
        public void Rotate(Vector3 axis, float angle) { Rotate(axis, angle, Space.Self); }
        public void Rotate(Vector3 axis, float angle, Space relativeTo)
        {
            if (relativeTo == Space.Self) m_LocalRotation = m_LocalRotation * Quaternion.AngleAxis(angle, axis);
            else rotation = Quaternion.AngleAxis(angle, axis) * rotation;
        }
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
        public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 dir = worldPosition - position;
            if (dir.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(dir, worldUp);
        }

        // ---- hierarchy ----
        public Transform parent { get { return m_Parent; } set { SetParent(value, true); } }
        public Transform root { get { Transform t = this; while (t.m_Parent != null) t = t.m_Parent; return t; } }
        public int childCount { get { return m_Children.Count; } }
        /// <summary>
        /// An index outside 0 to childCount - 1 throws the List's ArgumentOutOfRangeException here,
        /// where Unity throws a UnityException reporting the child as out of bounds.
        /// </summary>
        public Transform GetChild(int index) { return m_Children[index]; }
        public bool IsChildOf(Transform parent)
        {
            for (Transform t = this; t != null; t = t.m_Parent) if (t == parent) return true;
            return false;
        }

        public void SetParent(Transform parent) { SetParent(parent, true); }
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(parent, null) == false && parent.m_Destroyed) parent = null;
            if (ReferenceEquals(parent, m_Parent)) return;
            if (parent != null && parent.IsChildOf(this))
            {
                Debug.LogError("Cannot set the parent of " + name + " to one of its own children");
                return;
            }
            Vector3 pos = position; Quaternion rot = rotation; Vector3 scale = lossyScale;
            bool wasActive = m_GameObject.activeInHierarchy;
            if (m_Parent != null) m_Parent.m_Children.Remove(this);
            m_Parent = parent;
            if (parent != null) parent.m_Children.Add(this);
            if (worldPositionStays)
            {
                position = pos; rotation = rot;
                if (parent != null)
                {
                    Vector3 ps = parent.lossyScale;
                    m_LocalScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
                }
                else m_LocalScale = scale;
            }
            bool nowActive = m_GameObject.activeInHierarchy;
            if (wasActive != nowActive)
            {
                if (nowActive) Engine.ActivateTree(m_GameObject); else Engine.DeactivateTree(m_GameObject);
            }
        }

        public Transform Find(string name)
        {
            // A null name gives null in this stub, unlike Unity, which throws an
            // ArgumentNullException.
            if (name == null) return null;
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform found = null;
                foreach (Transform c in t.m_Children) if (c.name == part) { found = c; break; }
                if (found == null) return null;
                t = found;
            }
            return t;
        }
        public Transform FindChild(string name) { return Find(name); }

        public IEnumerator GetEnumerator() { return new ChildEnumerator(this); }

        sealed class ChildEnumerator : IEnumerator
        {
            readonly Transform m_Outer; int m_Index = -1;
            public ChildEnumerator(Transform outer) { m_Outer = outer; }
            public object Current { get { return m_Outer.m_Children[m_Index]; } }
            public bool MoveNext() { return ++m_Index < m_Outer.m_Children.Count; }
            public void Reset() { m_Index = -1; }
        }

        // turn this Transform into a RectTransform in place (AddComponent<RectTransform>)
        internal void ReplaceWithRect()
        {
            RectTransform r = new RectTransform();
            r.m_GameObject = m_GameObject;
            r.m_Parent = m_Parent;
            r.m_LocalPosition = m_LocalPosition; r.m_LocalRotation = m_LocalRotation; r.m_LocalScale = m_LocalScale;
            if (m_Parent != null) m_Parent.m_Children[m_Parent.m_Children.IndexOf(this)] = r;
            foreach (Transform c in m_Children) { c.m_Parent = r; r.m_Children.Add(c); }
            m_Children.Clear();
            m_GameObject.m_Components[0] = r;
            m_GameObject.m_Transform = r;
            Engine.RegisterComponent(r);
            m_Destroyed = true;
        }
    }

    public sealed class RectTransform : Transform
    {
        internal Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        internal Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
        internal Vector2 m_SizeDelta = new Vector2(100f, 100f);
        internal Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

        internal RectTransform() { }

        public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }

        Vector2 ParentSize()
        {
            RectTransform p = m_Parent as RectTransform;
            if (p != null) return p.rect.size;
            return new Vector2(Screen.width, Screen.height);
        }

        // position of the pivot relative to the anchors' reference point
        public Vector2 anchoredPosition
        {
            get
            {
                Vector2 ps = ParentSize();
                Vector2 pp = (m_Parent is RectTransform) ? ((RectTransform)m_Parent).m_Pivot : new Vector2(0.5f, 0.5f);
                float ax = (Lerp(m_AnchorMin.x, m_AnchorMax.x, m_Pivot.x) - pp.x) * ps.x;
                float ay = (Lerp(m_AnchorMin.y, m_AnchorMax.y, m_Pivot.y) - pp.y) * ps.y;
                return new Vector2(m_LocalPosition.x - ax, m_LocalPosition.y - ay);
            }
            set
            {
                Vector2 ps = ParentSize();
                Vector2 pp = (m_Parent is RectTransform) ? ((RectTransform)m_Parent).m_Pivot : new Vector2(0.5f, 0.5f);
                float ax = (Lerp(m_AnchorMin.x, m_AnchorMax.x, m_Pivot.x) - pp.x) * ps.x;
                float ay = (Lerp(m_AnchorMin.y, m_AnchorMax.y, m_Pivot.y) - pp.y) * ps.y;
                m_LocalPosition = new Vector3(value.x + ax, value.y + ay, m_LocalPosition.z);
            }
        }
        static float Lerp(float a, float b, float t) { return a + (b - a) * t; }

        public Rect rect
        {
            get
            {
                Vector2 ps = (m_AnchorMin == m_AnchorMax) ? Vector2.zero : ParentSize();
                float w = (m_AnchorMax.x - m_AnchorMin.x) * ps.x + m_SizeDelta.x;
                float h = (m_AnchorMax.y - m_AnchorMin.y) * ps.y + m_SizeDelta.y;
                return new Rect(-m_Pivot.x * w, -m_Pivot.y * h, w, h);
            }
        }
    }
}
