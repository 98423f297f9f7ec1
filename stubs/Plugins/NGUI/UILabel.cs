// Replacement for the NGUI UI library's UILabel, written from the game's callers: text, font size and overflow;
// ResizeFreely / ResizeHeight labels resize from NGUIText's simple measure.
using UnityEngine;

public class UILabel : UIWidget
{
	public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }

	[SerializeField] string mText = "";
	[SerializeField] int mFontSize = 16;
	[SerializeField] Overflow mOverflow = Overflow.ShrinkContent;

	public string text { get { return mText; } set { mText = value ?? ""; ProcessText(); } }
	public int fontSize { get { return mFontSize; } set { mFontSize = Mathf.Max(value, 0); ProcessText(); } }
	public Overflow overflowMethod { get { return mOverflow; } set { mOverflow = value; ProcessText(); } }

	/// <summary>Loads this label's settings into NGUIText so its static measures apply to this label.</summary>
	public void UpdateNGUIText()
	{
		NGUIText.fontSize = mFontSize;
	}

	void ProcessText()
	{
		if (mOverflow != Overflow.ResizeFreely && mOverflow != Overflow.ResizeHeight) return;
		UpdateNGUIText();
		if (mOverflow == Overflow.ResizeFreely)
		{
			Vector2 size = NGUIText.CalculatePrintedSize(mText);
			mWidth = Mathf.Max(Mathf.CeilToInt(size.x), 2);
			mHeight = Mathf.Max(Mathf.CeilToInt(size.y), 2);
		}
		else mHeight = Mathf.Max(NGUIText.CountWrappedLines(mText, mWidth) * mFontSize, 2);
	}
}
