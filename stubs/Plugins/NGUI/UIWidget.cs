// Replacement for the NGUI UI library's UIWidget, written from the game's callers: keeps color, depth, size, pivot.
using UnityEngine;

public class UIWidget : UIRect
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }
	public enum AspectRatioSource { Free, BasedOnWidth, BasedOnHeight }

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	[SerializeField] protected int mDepth = 0;
	public Pivot pivot = Pivot.Center;
	public AspectRatioSource keepAspectRatio = AspectRatioSource.Free;
	public float aspectRatio = 1f;

	public Color color { get { return mColor; } set { mColor = value; } }
	public override float alpha { get { return mColor.a; } set { mColor.a = Mathf.Clamp01(value); } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
	public int width { get { return mWidth; } set { SetDimensions(value, mHeight); } }
	public int height { get { return mHeight; } set { SetDimensions(mWidth, value); } }

	/// <summary>Sets both sizes (at least 2), then applies keepAspectRatio.</summary>
	public void SetDimensions(int w, int h)
	{
		mWidth = Mathf.Max(w, 2);
		mHeight = Mathf.Max(h, 2);
		if (keepAspectRatio == AspectRatioSource.BasedOnWidth)
			mHeight = Mathf.Max(Mathf.RoundToInt(mWidth / aspectRatio), 2);
		else if (keepAspectRatio == AspectRatioSource.BasedOnHeight)
			mWidth = Mathf.Max(Mathf.RoundToInt(mHeight * aspectRatio), 2);
	}

	/// <summary>Fraction of the size left/below the transform's origin, from the pivot.</summary>
	public Vector2 pivotOffset
	{
		get
		{
			int p = (int)pivot;
			float x = (p % 3) * 0.5f;
			float y = 1f - (p / 3) * 0.5f;
			return new Vector2(x, y);
		}
	}

	/// <summary>The widget was moved under another parent; nothing is cached here, so nothing to redo.</summary>
	public void ParentHasChanged() { }

	/// <summary>Resets localScale to ±1 (keeping the signs) and z scale to 1.</summary>
	public virtual void MakePixelPerfect()
	{
		Vector3 ls = transform.localScale;
		transform.localScale = new Vector3(ls.x < 0f ? -1f : 1f, ls.y < 0f ? -1f : 1f, 1f);
	}
}
