// Replacement for the NGUI UI library's UIPanel, written from the game's callers: alpha and the clip range.
using UnityEngine;

public class UIPanel : UIRect
{
	/// <summary>Clip center (x, y) and size (z, w), as the game reads and writes it.</summary>
	public Vector4 mClipRange = Vector4.zero;

	[SerializeField] float mAlpha = 1f;

	public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
}
