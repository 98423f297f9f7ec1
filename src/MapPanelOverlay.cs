/*
 * Each frame eases the material colour toward opaque white while available and toward transparent
 * white otherwise, closing deltaTime × 2 of the gap, about 3% per frame at 60 fps.
 */
using UnityEngine;

public class MapPanelOverlay : MonoBehaviour
{
	private static readonly Color clearColor = new Color(1, 1, 1, 0);
	private static readonly Color available = new Color(1, 1, 1, 1);

	public Material Material;
	public bool IsUsed;

	private Color newColor;

	public bool IsAvailable = true;

	void Update()
	{
		Color matColor = Material.color;

		if(!IsAvailable)
		{
			newColor = Color.Lerp(matColor, clearColor, Time.deltaTime * 2f);
		}
		else
		{
			newColor = Color.Lerp(matColor, available, Time.deltaTime * 2f);
		}


		Material.color = newColor;
	}
}
