// Replacement for the NGUI UI library's NGUIMath, written from the game's callers.
using UnityEngine;

public static class NGUIMath
{
	/// <summary>0xRRGGBBAA to a color.</summary>
	public static Color HexToColor(uint val)
	{
		const float inv = 1f / 255f;
		return new Color(inv * ((val >> 24) & 0xFF), inv * ((val >> 16) & 0xFF), inv * ((val >> 8) & 0xFF), inv * (val & 0xFF));
	}

	/// <summary>Bounds, in trans's local space, of the rectangles (width × height around the pivot) of the
	/// enabled widgets on trans and its active children.</summary>
	public static Bounds CalculateRelativeWidgetBounds(Transform trans)
	{
		bool any = false;
		Vector3 min = Vector3.zero, max = Vector3.zero;
		foreach (UIWidget w in trans.GetComponentsInChildren<UIWidget>())
		{
			if (!w.enabled) continue;
			Vector2 po = w.pivotOffset;
			float x0 = -po.x * w.width, y0 = -po.y * w.height;
			Vector3[] corners = {
				new Vector3(x0, y0, 0f), new Vector3(x0 + w.width, y0, 0f),
				new Vector3(x0, y0 + w.height, 0f), new Vector3(x0 + w.width, y0 + w.height, 0f) };
			foreach (Vector3 c in corners)
			{
				Vector3 p = c;
				for (Transform t = w.transform; t != null && t != trans; t = t.parent)
				{
					Vector3 s = t.localScale;
					p = t.localPosition + t.localRotation * new Vector3(p.x * s.x, p.y * s.y, p.z * s.z);
				}
				if (!any) { min = max = p; any = true; }
				else { min = Vector3.Min(min, p); max = Vector3.Max(max, p); }
			}
		}
		if (!any) return new Bounds(Vector3.zero, Vector3.zero);
		return new Bounds((min + max) * 0.5f, max - min);
	}
}
