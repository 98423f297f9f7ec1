// Replacement for the NGUI UI library's UIRect (base of widgets and panels), written from the game's callers.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	/// <summary>Own alpha of the widget or panel (0..1).</summary>
	public abstract float alpha { get; set; }

	/// <summary>Alpha as drawn: own alpha times the final alpha of the nearest UIRect above.</summary>
	public float finalAlpha
	{
		get
		{
			UIRect parent = transform.parent != null ? NGUITools.FindInParents<UIRect>(transform.parent.gameObject) : null;
			return parent != null ? alpha * parent.finalAlpha : alpha;
		}
	}
}
