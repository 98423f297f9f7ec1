// Replacement for the NGUI UI library's UIAnchor, written from the game's callers: places the object at a side of
// the UI camera's screen rectangle, shifted by relativeOffset (fractions of the rectangle) and pixelOffset (pixels).
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
	public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }

	public Camera uiCamera;
	public Side side = Side.Center;
	public bool runOnlyOnce = true;
	public Vector2 relativeOffset = Vector2.zero;
	public Vector2 pixelOffset = Vector2.zero;

	/// <summary>Takes a new relative offset and re-enables the anchor when it differs from the current one.</summary>
	public void UpdateRelativeIfNeeded(Vector2 relative)
	{
		if (relativeOffset == relative) return;
		relativeOffset = relative;
		enabled = true;
	}

	protected void Update()
	{
		Camera cam = uiCamera != null ? uiCamera : UICamera.FindCameraForLayer(gameObject.layer);
		if (cam == null) return;
		float sx = (side == Side.BottomLeft || side == Side.Left || side == Side.TopLeft) ? 0f
			: (side == Side.TopRight || side == Side.Right || side == Side.BottomRight) ? 1f : 0.5f;
		float sy = (side == Side.BottomLeft || side == Side.Bottom || side == Side.BottomRight) ? 0f
			: (side == Side.TopLeft || side == Side.Top || side == Side.TopRight) ? 1f : 0.5f;
		Rect r = cam.pixelRect;
		Vector3 screen = new Vector3(r.x + r.width * (sx + relativeOffset.x) + pixelOffset.x,
			r.y + r.height * (sy + relativeOffset.y) + pixelOffset.y, 0f);
		// The point on the camera ray at the object's current depth (z).
		Ray ray = cam.ScreenPointToRay(screen);
		float z = transform.position.z;
		Vector3 p = ray.origin;
		if (ray.direction.z != 0f) p = ray.origin + ray.direction * ((z - ray.origin.z) / ray.direction.z);
		transform.position = new Vector3(p.x, p.y, z);
		if (runOnlyOnce) enabled = false;
	}
}
