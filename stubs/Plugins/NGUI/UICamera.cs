// Replacement for the NGUI UI library's UICamera, written from the game's callers: turns the engine's mouse
// (button 0 and position) into NGUI's messages, sent by SendMessage to the object under the pointer found by a
// raycast through the UI cameras (highest camera depth first): OnHover, OnPress, OnDragStart, OnDrag, OnDragEnd,
// OnDrop, OnClick, OnDoubleClick. Input is handled once per change of the mouse state, either in Update or at the
// first read of the static state (hoveredObject, selectedObject...) by another script in that frame, so scripts
// whose Update runs before the UICamera's see the state of this frame's tap.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	/// <summary>State of one pointer (here the mouse).</summary>
	public class MouseOrTouch
	{
		public Vector2 pos;
		public Vector2 lastPos;
		public Vector2 delta;
		public Vector2 totalDelta;
		public GameObject last;
		public GameObject current;
		public GameObject pressed;
		public GameObject dragged;
		public float pressTime;
		public float clickTime;
		public bool dragStarted;
	}

	static List<UICamera> list = new List<UICamera>();

	public LayerMask eventReceiverMask = -1;
	public float mouseDragThreshold = 4f;

	/// <summary>The UICamera handling events (the highest active one), and the camera of the last hit.</summary>
	public static UICamera current;
	public static Camera currentCamera;
	public static MouseOrTouch currentTouch;
	public static int currentTouchID = -100;
	public static Vector2 lastTouchPosition = Vector2.zero;
	public static RaycastHit lastHit;
	public static bool isDragging;

	static MouseOrTouch mMouse = new MouseOrTouch();
	static GameObject mHover;
	static GameObject mHoverNotified;
	static GameObject mSelected;
	static GameObject mLastClicked;
	static bool mHeld;
	static bool mProcessing;
	static bool mProcessedOnce;
	static Vector2 mProcessedPos;
	static bool mProcessedHeld;
	static float mClock;

	/// <summary>Object under the pointer (null when none).</summary>
	public static GameObject hoveredObject
	{
		get { ProcessIfInputChanged(); return mHover; }
	}

	/// <summary>Object last pressed (null after pressing on nothing), until set otherwise.</summary>
	public static GameObject selectedObject
	{
		get { ProcessIfInputChanged(); return mSelected; }
		set { mSelected = value; }
	}

	public Camera cachedCamera { get { return GetComponent<Camera>(); } }

	protected void OnEnable()
	{
		list.RemoveAll(u => u == null);
		if (list.Count == 0) ResetInputState();
		if (!list.Contains(this)) list.Add(this);
	}

	protected void OnDisable() { list.Remove(this); }

	protected void Update()
	{
		if (EventHandler() != this) return;
		mClock += Time.unscaledDeltaTime;
		Process();
	}

	static void ResetInputState()
	{
		mMouse = new MouseOrTouch();
		mHover = mHoverNotified = mSelected = mLastClicked = null;
		mHeld = mProcessedOnce = isDragging = false;
		currentTouch = null;
	}

	/// <summary>The active UICamera of highest camera depth: the only one that handles events.</summary>
	static UICamera EventHandler()
	{
		UICamera best = null;
		foreach (UICamera uc in list)
		{
			if (uc == null || !uc.enabled || !uc.gameObject.activeInHierarchy) continue;
			Camera cam = uc.cachedCamera;
			if (cam == null || !cam.enabled) continue;
			if (best == null || cam.depth > best.cachedCamera.depth) best = uc;
		}
		return best;
	}

	/// <summary>Camera of the event handler, else the main camera (used by UIAnchor).</summary>
	internal static Camera FindCameraForLayer(int layer)
	{
		UICamera uc = EventHandler();
		return uc != null ? uc.cachedCamera : Camera.main;
	}

	static void ProcessIfInputChanged()
	{
		if (mProcessing) return;
		Vector2 pos = Input.mousePosition;
		if (mProcessedOnce && pos == mProcessedPos && Input.GetMouseButton(0) == mProcessedHeld) return;
		Process();
	}

	/// <summary>Object under the screen point: raycast through each active UICamera whose screen rectangle holds
	/// the point, highest depth first, nearest hit first, skipping hits whose widget (or nearest UIRect above the
	/// collider) is faded out (final alpha 0); sets lastHit (empty when nothing is hit).</summary>
	static GameObject Raycast(Vector2 pos)
	{
		List<UICamera> cams = new List<UICamera>();
		foreach (UICamera uc in list)
			if (uc != null && uc.enabled && uc.gameObject.activeInHierarchy && uc.cachedCamera != null && uc.cachedCamera.enabled) cams.Add(uc);
		cams.Sort((a, b) => b.cachedCamera.depth.CompareTo(a.cachedCamera.depth));
		foreach (UICamera uc in cams)
		{
			Camera cam = uc.cachedCamera;
			if (!cam.pixelRect.Contains(pos)) continue;
			foreach (RaycastHit hit in Physics.RaycastAll(cam.ScreenPointToRay(new Vector3(pos.x, pos.y, 0f)), cam.farClipPlane - cam.nearClipPlane, uc.eventReceiverMask))
			{
				UIRect rect = NGUITools.FindInParents<UIRect>(hit.collider.gameObject);
				if (rect != null && rect.finalAlpha < 0.001f) continue;
				currentCamera = cam;
				lastHit = hit;
				return hit.collider.gameObject;
			}
		}
		lastHit = new RaycastHit();
		return null;
	}

	static void Process()
	{
		if (mProcessing) return;
		UICamera handler = EventHandler();
		if (handler == null) return;
		mProcessing = true;
		try
		{
			Vector2 pos = Input.mousePosition;
			bool held = Input.GetMouseButton(0);
			mProcessedOnce = true;
			mProcessedPos = pos;
			mProcessedHeld = held;

			current = handler;
			currentCamera = handler.cachedCamera;
			MouseOrTouch t = mMouse;
			currentTouch = t;
			currentTouchID = -1;
			t.delta = pos - t.pos;
			t.lastPos = t.pos;
			t.pos = pos;
			lastTouchPosition = pos;
			t.last = t.current;
			t.current = Raycast(pos);
			mHover = t.current;

			if (!mHeld && !held) UpdateHover(t.current);

			if (held && !mHeld)
			{
				mHeld = true;
				UpdateHover(t.current);
				t.pressed = t.current;
				t.dragged = t.current;
				t.dragStarted = false;
				t.delta = Vector2.zero;
				t.totalDelta = Vector2.zero;
				t.pressTime = mClock;
				mSelected = t.pressed;
				Notify(t.pressed, "OnPress", true);
			}
			else if (held && mHeld)
			{
				if (t.delta != Vector2.zero && t.pressed != null)
				{
					t.totalDelta += t.delta;
					float threshold = handler.mouseDragThreshold;
					if (!t.dragStarted && t.totalDelta.sqrMagnitude > threshold * threshold)
					{
						t.dragStarted = true;
						isDragging = true;
						Notify(t.dragged, "OnDragStart", null);
					}
					if (t.dragStarted) Notify(t.dragged, "OnDrag", t.delta);
				}
			}
			else if (!held && mHeld)
			{
				mHeld = false;
				if (t.dragStarted) Notify(t.dragged, "OnDragEnd", null);
				Notify(t.pressed, "OnPress", false);
				UpdateHover(t.current);
				if (!t.dragStarted && t.pressed != null && t.pressed == t.current)
				{
					bool isDouble = mLastClicked == t.current && t.clickTime + 0.25f > mClock;
					t.clickTime = mClock;
					mLastClicked = t.current;
					Notify(t.current, "OnClick", null);
					if (isDouble) { mLastClicked = null; Notify(t.current, "OnDoubleClick", null); }
				}
				else if (t.dragStarted) Notify(t.current, "OnDrop", t.dragged);
				isDragging = false;
				t.dragStarted = false;
				t.pressed = null;
				t.dragged = null;
			}
		}
		finally { mProcessing = false; }
	}

	static void UpdateHover(GameObject go)
	{
		if (mHoverNotified == go) return;
		GameObject old = mHoverNotified;
		mHoverNotified = go;
		Notify(old, "OnHover", false);
		Notify(go, "OnHover", true);
	}

	/// <summary>SendMessage to an active object, no receiver required.</summary>
	static void Notify(GameObject go, string funcName, object obj)
	{
		if (go == null || !go.activeInHierarchy) return;
		if (obj == null) go.SendMessage(funcName, SendMessageOptions.DontRequireReceiver);
		else go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
	}
}
