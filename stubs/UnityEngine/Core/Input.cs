// Stand-in for the game engine's Input: mouse, keys and touches set by the host between frames,
// plus the OnMouseDown/Drag/Up messages. Written from the game's callers, not the engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        internal static Vector3 s_MousePosition;
        internal static bool[] s_Mouse = new bool[3];
        static bool[] s_MousePrev = new bool[3], s_MouseDown = new bool[3], s_MouseUp = new bool[3];
        internal static HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();
        static HashSet<KeyCode> s_KeysPrev = new HashSet<KeyCode>(), s_KeysDown = new HashSet<KeyCode>(), s_KeysUp = new HashSet<KeyCode>();
        internal static Touch[] s_Touches = new Touch[0];

        internal static void Reset()
        {
            s_MousePosition = Vector3.zero;
            s_Mouse = new bool[3]; s_MousePrev = new bool[3]; s_MouseDown = new bool[3]; s_MouseUp = new bool[3];
            s_Keys = new HashSet<KeyCode>(); s_KeysPrev = new HashSet<KeyCode>(); s_KeysDown = new HashSet<KeyCode>(); s_KeysUp = new HashSet<KeyCode>();
            s_Touches = new Touch[0];
            multiTouchEnabled = true;
        }

        // Down/Up: true during the first frame after the host changed the state
        internal static void BeginFrame()
        {
            for (int i = 0; i < s_Mouse.Length; i++)
            {
                s_MouseDown[i] = s_Mouse[i] && !s_MousePrev[i];
                s_MouseUp[i] = !s_Mouse[i] && s_MousePrev[i];
                s_MousePrev[i] = s_Mouse[i];
            }
            s_KeysDown = new HashSet<KeyCode>(); s_KeysUp = new HashSet<KeyCode>();
            foreach (KeyCode k in s_Keys) if (!s_KeysPrev.Contains(k)) s_KeysDown.Add(k);
            foreach (KeyCode k in s_KeysPrev) if (!s_Keys.Contains(k)) s_KeysUp.Add(k);
            s_KeysPrev = new HashSet<KeyCode>(s_Keys);
        }

        public static Vector3 mousePosition { get { return s_MousePosition; } }
        public static bool GetMouseButton(int button) { return button >= 0 && button < 3 && s_MousePrev[button]; }
        public static bool GetMouseButtonDown(int button) { return button >= 0 && button < 3 && s_MouseDown[button]; }
        public static bool GetMouseButtonUp(int button) { return button >= 0 && button < 3 && s_MouseUp[button]; }

        public static bool GetKey(KeyCode key) { return s_KeysPrev.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_KeysDown.Contains(key); }

        public static Touch[] touches { get { return (Touch[])s_Touches.Clone(); } }
        public static int touchCount { get { return s_Touches.Length; } }
        public static Touch GetTouch(int index) { return s_Touches[index]; }
        public static bool multiTouchEnabled = true;
    }

    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    /// <summary>
    /// This enum carries only some of Unity's KeyCode members, with the same values as in Unity.
    /// Code that names any other key will not compile against this stub.
    /// </summary>
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
        N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
        Delete = 127, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
    }

    // OnMouseDown / OnMouseDrag / OnMouseUp / OnMouseUpAsButton to the collider under the mouse
    internal static class MouseEvents
    {
        static GameObject s_Pressed;

        internal static void Reset() { s_Pressed = null; }

        static GameObject UnderMouse()
        {
            List<Camera> cams = new List<Camera>(Camera.allCameras);
            cams.Sort((a, b) => b.depth.CompareTo(a.depth));
            foreach (Camera cam in cams)
            {
                Vector3 mp = Input.mousePosition;
                if (!cam.pixelRect.Contains(new Vector2(mp.x, mp.y))) continue;
                RaycastHit hit;
                if (Physics.Raycast(cam.ScreenPointToRay(mp), out hit, cam.farClipPlane - cam.nearClipPlane, cam.cullingMask & Physics.DefaultRaycastLayers))
                    return hit.collider.gameObject;
            }
            return null;
        }

        internal static void Step()
        {
            if (Input.GetMouseButtonDown(0))
            {
                s_Pressed = UnderMouse();
                if (s_Pressed != null) Messages.SendEngine(s_Pressed, "OnMouseDown", null);
            }
            else if (Input.GetMouseButton(0))
            {
                if (s_Pressed != null) Messages.SendEngine(s_Pressed, "OnMouseDrag", null);
            }
            else if (Input.GetMouseButtonUp(0))
            {
                GameObject pressed = s_Pressed;
                s_Pressed = null;
                if (pressed != null)
                {
                    Messages.SendEngine(pressed, "OnMouseUp", null);
                    if (UnderMouse() == pressed) Messages.SendEngine(pressed, "OnMouseUpAsButton", null);
                }
            }
        }
    }
}
