// Replacement for the NGUI UI library's TweenAlpha, written from the game's callers: tweens the alpha of the
// UIWidget or UIPanel on the object (else the first one in its children).
using UnityEngine;

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	UIRect mRect;

	UIRect cachedRect
	{
		get
		{
			if (mRect == null) mRect = GetComponent<UIRect>();
			if (mRect == null) mRect = GetComponentInChildren<UIRect>();
			return mRect;
		}
	}

	public float value
	{
		get { return cachedRect != null ? cachedRect.alpha : to; }
		set { if (cachedRect != null) cachedRect.alpha = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = factor >= 1f ? to : factor <= 0f ? from : Mathf.Lerp(from, to, factor);
	}

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = Begin<TweenAlpha>(go, duration);
		comp.from = comp.value;
		comp.to = alpha;
		comp.FinishIfInstant();
		return comp;
	}
}
