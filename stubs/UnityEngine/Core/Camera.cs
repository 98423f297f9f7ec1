// Stand-in for the game engine's Camera: perspective and orthographic projection from the camera's
// transform (looking down its local +Z), for rays and screen/viewport/world conversions. Written from the game's callers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

    public sealed class Camera : Behaviour
    {
        internal static Camera s_Current;

        public float depth;
        public bool orthographic;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public int cullingMask = -1;
        public RenderTexture targetTexture;
        Rect m_Rect = new Rect(0f, 0f, 1f, 1f);
        float m_Aspect = -1f;
        bool m_CustomProjection;
        Matrix4x4 m_Projection;

        /// <summary>
        /// When no camera is tagged MainCamera, this gives the first active, enabled camera, unlike
        /// Unity, which gives null then.
        /// </summary>
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (Camera c in allCameras)
                {
                    if (c.gameObject.CompareTag("MainCamera")) return c;
                    if (first == null) first = c;
                }
                return first;
            }
        }
        public static Camera[] allCameras
        {
            get
            {
                List<Camera> list = new List<Camera>();
                foreach (Camera cam in Engine.OfType<Camera>())
                    if (cam.isActiveAndEnabled) list.Add(cam);
                return list.ToArray();
            }
        }

        public Rect rect { get { return m_Rect; } set { m_Rect = value; } }
        /// <summary>
        /// Always scales by the Screen size, even when targetTexture is set, unlike Unity, which
        /// uses the render texture's size for a camera that draws into one.
        /// </summary>
        public Rect pixelRect
        {
            get { return new Rect(m_Rect.x * Screen.width, m_Rect.y * Screen.height, m_Rect.width * Screen.width, m_Rect.height * Screen.height); }
            set { m_Rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); }
        }
        public float aspect
        {
            get
            {
                if (m_Aspect > 0f) return m_Aspect;
                Rect r = pixelRect;
                return r.height > 0f ? r.width / r.height : 1f;
            }
            set { m_Aspect = value; }
        }

        public Matrix4x4 projectionMatrix
        {
            get
            {
                if (m_CustomProjection) return m_Projection;
                if (orthographic)
                {
                    float h = orthographicSize, w = h * aspect;
                    return Matrix4x4.Ortho(-w, w, -h, h, nearClipPlane, farClipPlane);
                }
                return Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane);
            }
            set { m_Projection = value; m_CustomProjection = true; }
        }
        public void ResetProjectionMatrix() { m_CustomProjection = false; }

        // half extents of the view at distance z in camera space
        void HalfSize(float z, out float hw, out float hh)
        {
            hh = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * z;
            hw = hh * aspect;
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float hw, hh;
            HalfSize(position.z, out hw, out hh);
            Vector3 local = new Vector3((position.x * 2f - 1f) * hw, (position.y * 2f - 1f) * hh, position.z);
            return transform.position + transform.rotation * local;
        }
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float hw, hh;
            HalfSize(local.z, out hw, out hh);
            float vx = hw == 0f ? 0.5f : (local.x / hw + 1f) * 0.5f;
            float vy = hh == 0f ? 0.5f : (local.y / hh + 1f) * 0.5f;
            return new Vector3(vx, vy, local.z);
        }
        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
        }
        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return new Vector3(r.width == 0f ? 0f : (position.x - r.x) / r.width, r.height == 0f ? 0f : (position.y - r.y) / r.height, position.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }

        public Ray ViewportPointToRay(Vector3 position)
        {
            Vector3 origin = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            Vector3 dir = orthographic ? transform.forward : origin - transform.position;
            return new Ray(origin, dir);
        }
        public Ray ScreenPointToRay(Vector3 position) { return ViewportPointToRay(ScreenToViewportPoint(position)); }
    }
}
