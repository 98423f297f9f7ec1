// Replacement for the NGUI UI library's TweenColor, written from the game's callers: tweens the color of the
// UIWidget on the object (else the first one in its children).
using UnityEngine;

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	UIWidget mWidget;

	UIWidget cachedWidget
	{
		get
		{
			if (mWidget == null) mWidget = GetComponent<UIWidget>();
			if (mWidget == null) mWidget = GetComponentInChildren<UIWidget>();
			return mWidget;
		}
	}

	public Color value
	{
		get { return cachedWidget != null ? cachedWidget.color : to; }
		set { if (cachedWidget != null) cachedWidget.color = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = factor >= 1f ? to : factor <= 0f ? from : Color.Lerp(from, to, factor);
	}

	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor comp = Begin<TweenColor>(go, duration);
		comp.from = comp.value;
		comp.to = color;
		comp.FinishIfInstant();
		return comp;
	}
}
