// Stand-in for the game engine's physics: colliders as axis-aligned world boxes for raycasts and
// trigger/collision messages, simple rigidbody integration. Written from the game's callers, not the engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
    public enum ForceMode2D { Force = 0, Impulse = 1 }

    public struct RaycastHit
    {
        internal Collider m_Collider;
        public Vector3 point { get; set; }
        public float distance { get; set; }
        public Collider collider { get { return m_Collider; } }
        public Transform transform { get { return m_Collider != null ? m_Collider.transform : null; } }
    }

    public struct LayerMask
    {
        int m_Mask;
        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
        public static implicit operator LayerMask(int intVal) { LayerMask m; m.m_Mask = intVal; return m; }
    }

    /// <summary>
    /// Only the other collider's gameObject can be read here, while Unity's Collision also carries
    /// contact points, relative velocity, impulse, collider, rigidbody and transform.
    /// </summary>
    public class Collision
    {
        internal Collider m_Collider;
        public GameObject gameObject { get { return m_Collider != null ? m_Collider.gameObject : null; } }
    }

    public class Collider : Component
    {
        internal bool m_Enabled = true;
        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public bool isTrigger;
        internal override bool IsRunning { get { return m_Enabled && base.IsRunning; } }

        internal Component AnyBody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.m_Parent)
                {
                    Component c = t.m_GameObject.GetComponent(typeof(Rigidbody));
                    if (c == null) c = t.m_GameObject.GetComponent(typeof(Rigidbody2D));
                    if (c != null) return c;
                }
                return null;
            }
        }

        // the collider's box in local space
        internal virtual void LocalBox(out Vector3 center, out Vector3 size) { center = Vector3.zero; size = Vector3.one; }

        public Bounds bounds
        {
            get
            {
                Vector3 c, s;
                LocalBox(out c, out s);
                Transform t = transform;
                Vector3 h = s * 0.5f;
                Bounds b = new Bounds(t.TransformPoint(c), Vector3.zero);
                for (int i = 0; i < 8; i++)
                {
                    Vector3 corner = c + new Vector3((i & 1) != 0 ? h.x : -h.x, (i & 2) != 0 ? h.y : -h.y, (i & 4) != 0 ? h.z : -h.z);
                    b.Encapsulate(t.TransformPoint(corner));
                }
                return b;
            }
        }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            return Physics.HitBox(this, ray, maxDistance, ref hitInfo);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
        internal override void LocalBox(out Vector3 c, out Vector3 s) { c = center; s = size; }
    }
    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        /// <summary>
        /// A sphere is treated as the cube around it, so rays and overlaps hit the cube's corners,
        /// unlike Unity, which tests the real sphere surface.
        /// </summary>
        internal override void LocalBox(out Vector3 c, out Vector3 s) { c = center; s = Vector3.one * (radius * 2f); }
    }
    public class CapsuleCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        public float height = 2f;
        public int direction = 1;
        internal override void LocalBox(out Vector3 c, out Vector3 s)
        {
            c = center;
            float d = radius * 2f, h = Math.Max(height, d);
            s = direction == 0 ? new Vector3(h, d, d) : direction == 2 ? new Vector3(d, d, h) : new Vector3(d, h, d);
        }
    }
    /// <summary>
    /// Without an override this uses the base unit box around the object's origin, whatever the
    /// mesh, whereas Unity tests against the mesh itself.
    /// </summary>
    public class MeshCollider : Collider
    {
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool useGravity = true;
        public bool isKinematic;
        public float mass = 1f;
        public float drag;
        public Vector3 inertiaTensor = Vector3.one;
        internal Vector3 m_Force;

        public void AddForce(Vector3 force, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Force: m_Force += force / Math.Max(mass, 1e-6f); break;
                case ForceMode.Acceleration: m_Force += force; break;
                case ForceMode.Impulse: velocity += force / Math.Max(mass, 1e-6f); break;
                case ForceMode.VelocityChange: velocity += force; break;
            }
        }

        internal void Integrate(float dt)
        {
            if (isKinematic) { m_Force = Vector3.zero; return; }
            velocity += m_Force * dt;
            m_Force = Vector3.zero;
            if (useGravity) velocity += Physics.gravity * dt;
            velocity *= 1f / (1f + drag * dt);
            transform.position += velocity * dt;
            // Spin is never damped here because this body has no angular drag, while Unity slows
            // angular velocity by the body's angularDrag.
            float w = angularVelocity.magnitude;
            if (w > 1e-6f) transform.rotation = Quaternion.AngleAxis(w * Mathf.Rad2Deg * dt, angularVelocity / w) * transform.rotation;
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;     // degrees per second
        public float gravityScale = 1f;
        public bool isKinematic;
        public float mass = 1f;
        public float drag;
        public float angularDrag = 0.05f;
        public float inertia = 1f;
        internal Vector2 m_Force;
        internal float m_Torque;

        public void AddForce(Vector2 force) { AddForce(force, ForceMode2D.Force); }
        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            float m = Math.Max(mass, 1e-6f);
            if (mode == ForceMode2D.Impulse) velocity += force / m; else m_Force += force / m;
        }
        public void AddTorque(float torque, ForceMode2D mode)
        {
            float i = Math.Max(inertia, 1e-6f);
            if (mode == ForceMode2D.Impulse) angularVelocity += torque / i * Mathf.Rad2Deg; else m_Torque += torque / i * Mathf.Rad2Deg;
        }

        internal void Integrate(float dt)
        {
            if (isKinematic) { m_Force = Vector2.zero; m_Torque = 0f; return; }
            velocity += m_Force * dt;
            angularVelocity += m_Torque * dt;
            m_Force = Vector2.zero; m_Torque = 0f;
            velocity += Physics2D.gravity * (gravityScale * dt);
            velocity *= 1f / (1f + drag * dt);
            angularVelocity *= 1f / (1f + angularDrag * dt);
            Vector3 p = transform.position;
            transform.position = new Vector3(p.x + velocity.x * dt, p.y + velocity.y * dt, p.z);
            if (angularVelocity != 0f) transform.rotation = Quaternion.AngleAxis(angularVelocity * dt, Vector3.forward) * transform.rotation;
        }
    }

    internal static class Physics2D
    {
        internal static Vector2 gravity = new Vector2(0f, -9.81f);
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 4;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        static Dictionary<long, KeyValuePair<Collider, Collider>> s_Contacts = new Dictionary<long, KeyValuePair<Collider, Collider>>();

        internal static void Reset()
        {
            s_Contacts = new Dictionary<long, KeyValuePair<Collider, Collider>>();
            gravity = new Vector3(0f, -9.81f, 0f);
            Physics2D.gravity = new Vector2(0f, -9.81f);
        }

        static long Key(Collider a, Collider b)
        {
            int x = a.GetInstanceID(), y = b.GetInstanceID();
            if (x > y) { int t = x; x = y; y = t; }
            return ((long)x << 32) | (uint)y;
        }

        static List<Collider> ActiveColliders()
        {
            List<Collider> list = Engine.OfType<Collider>();
            list.RemoveAll(c => !c.IsRunning);
            return list;
        }

        // ray against a collider's world box; the origin inside the box is no hit, as for the engine's convex colliders
        internal static bool HitBox(Collider col, Ray ray, float maxDistance, ref RaycastHit hit)
        {
            Bounds b = col.bounds;
            Vector3 o = ray.origin, d = ray.direction, min = b.min, max = b.max;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            int axis = -1;
            for (int i = 0; i < 3; i++)
            {
                float oi = o[i], di = d[i];
                if (Math.Abs(di) < 1e-9f)
                {
                    if (oi < min[i] || oi > max[i]) return false;
                    continue;
                }
                float t1 = (min[i] - oi) / di, t2 = (max[i] - oi) / di;
                if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
                if (t1 > tmin) { tmin = t1; axis = i; }
                if (t2 < tmax) tmax = t2;
                if (tmin > tmax) return false;
            }
            if (tmin < 0f || tmin > maxDistance || axis < 0) return false;
            hit.m_Collider = col;
            hit.distance = tmin;
            hit.point = ray.GetPoint(tmin);
            return true;
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Collider col in ActiveColliders())
            {
                if ((layerMask & (1 << col.gameObject.layer)) == 0) continue;
                RaycastHit h = new RaycastHit();
                if (HitBox(col, ray, maxDistance, ref h)) hits.Add(h);
            }
            // Hits come back nearest first in this stub, while Unity gives no particular order for
            // RaycastAll results, so code that relies on the order only works here.
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            RaycastHit[] hits = RaycastAll(ray, maxDistance, layerMask);
            hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
            return hits.Length > 0;
        }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, DefaultRaycastLayers);
        }

        // one physics frame: bodies move, then overlap messages
        internal static void Step()
        {
            float dt = Time.deltaTime;
            List<Rigidbody> bodies = Engine.OfType<Rigidbody>();
            List<Rigidbody2D> bodies2 = Engine.OfType<Rigidbody2D>();
            foreach (Rigidbody b in bodies) if (!b.m_Destroyed && b.IsRunning) b.Integrate(dt);
            foreach (Rigidbody2D b in bodies2) if (!b.m_Destroyed && b.IsRunning) b.Integrate(dt);
            if (bodies.Count > 0 || bodies2.Count > 0 || s_Contacts.Count > 0) Contacts();
        }

        /// <summary>
        /// Overlapping boxes only trigger Enter, Stay and Exit messages; bodies are never pushed
        /// apart or bounced, so non-trigger colliders pass through each other, unlike Unity, which
        /// resolves collisions.
        /// </summary>
        static void Contacts()
        {
            List<Collider> cols = ActiveColliders();
            int n = cols.Count;
            Bounds[] bounds = new Bounds[n];
            Component[] bodies = new Component[n];
            List<int> withBody = new List<int>();
            for (int i = 0; i < n; i++) { bodies[i] = cols[i].AnyBody; if (bodies[i] != null) withBody.Add(i); }
            if (withBody.Count > 0) for (int i = 0; i < n; i++) bounds[i] = cols[i].bounds;
            Dictionary<long, KeyValuePair<Collider, Collider>> now = new Dictionary<long, KeyValuePair<Collider, Collider>>();
            List<KeyValuePair<Collider, Collider>> entered = new List<KeyValuePair<Collider, Collider>>();
            List<KeyValuePair<Collider, Collider>> stayed = new List<KeyValuePair<Collider, Collider>>();
            foreach (int bi in withBody)
            {
                for (int bj = 0; bj < n; bj++)
                {
                    if (bj == bi || (bodies[bj] != null && bj < bi)) continue;
                    int i = Math.Min(bi, bj), j = Math.Max(bi, bj);
                    if ((object)bodies[i] == bodies[j]) continue;
                    if (!bounds[i].Intersects(bounds[j])) continue;
                    long key = Key(cols[i], cols[j]);
                    KeyValuePair<Collider, Collider> pair = new KeyValuePair<Collider, Collider>(cols[i], cols[j]);
                    now[key] = pair;
                    if (s_Contacts.ContainsKey(key)) stayed.Add(pair); else entered.Add(pair);
                }
            }
            List<KeyValuePair<Collider, Collider>> exited = new List<KeyValuePair<Collider, Collider>>();
            foreach (KeyValuePair<long, KeyValuePair<Collider, Collider>> kv in s_Contacts)
            {
                if (now.ContainsKey(kv.Key)) continue;
                Collider a = kv.Value.Key, b = kv.Value.Value;
                if (a.m_Destroyed || b.m_Destroyed || !a.IsRunning || !b.IsRunning) continue;
                exited.Add(kv.Value);
            }
            s_Contacts = now;
            foreach (KeyValuePair<Collider, Collider> p in entered) Send(p.Key, p.Value, "Enter");
            foreach (KeyValuePair<Collider, Collider> p in stayed) Send(p.Key, p.Value, "Stay");
            foreach (KeyValuePair<Collider, Collider> p in exited) Send(p.Key, p.Value, "Exit");
        }

        static void Send(Collider a, Collider b, string phase)
        {
            if (a.isTrigger || b.isTrigger)
            {
                SendBoth(a, "OnTrigger" + phase, b);
                SendBoth(b, "OnTrigger" + phase, a);
            }
            else
            {
                SendBoth(a, "OnCollision" + phase, new Collision { m_Collider = b });
                SendBoth(b, "OnCollision" + phase, new Collision { m_Collider = a });
            }
        }
        // to the collider's object, and to its rigidbody's object when that is a parent
        static void SendBoth(Collider self, string message, object arg)
        {
            if (self.m_Destroyed) return;
            Messages.SendEngine(self.gameObject, message, arg);
            Component body = self.AnyBody;
            if (body != null && body.gameObject != self.gameObject) Messages.SendEngine(body.gameObject, message, arg);
        }
    }
}
