// Replacement for the NGUI UI library's UIScrollView, written from the game's callers: Scroll moves the view by
// delta × scrollWheelFactor along its movement axis and shifts its panel's clip range the other way.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical, Unrestricted }

	public Movement movement = Movement.Horizontal;
	public float scrollWheelFactor = 0.25f;

	public void Scroll(float delta)
	{
		if (!enabled || !gameObject.activeInHierarchy || scrollWheelFactor == 0f) return;
		float d = delta * scrollWheelFactor;
		MoveRelative(movement == Movement.Vertical ? new Vector3(0f, d, 0f) : new Vector3(d, 0f, 0f));
	}

	void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel == null) return;
		panel.mClipRange.x -= relative.x;
		panel.mClipRange.y -= relative.y;
	}
}
