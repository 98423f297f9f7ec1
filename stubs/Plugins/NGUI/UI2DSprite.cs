// Replacement for the NGUI UI library's UI2DSprite, written from the game's callers.
using UnityEngine;

public class UI2DSprite : UIWidget
{
	[SerializeField] Sprite mSprite;

	public Sprite sprite2D { get { return mSprite; } set { mSprite = value; } }

	/// <summary>Scale back to ±1 and size to the sprite's rectangle.</summary>
	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		if (mSprite == null) return;
		Rect r = mSprite.rect;
		SetDimensions(Mathf.RoundToInt(r.width), Mathf.RoundToInt(r.height));
	}
}
