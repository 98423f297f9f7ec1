/*
 * Fades the material toward opaque white while available and unused, otherwise toward transparent
 * white.
 */
using UnityEngine;

public class Chapter2MapPanelOverlay : MonoBehaviour
{
	public Material Material;
	
	public bool IsAvailable;
	
	public bool IsUsed;
	
	static readonly Color clearColor = new Color(1, 1, 1, 0);
	static readonly Color available = new Color(1, 1, 1, 1);

	void Update()
	{
		var currentColor = Material.color;
		var targetColor  = IsAvailable && !IsUsed ? available : clearColor;
		// At 60 fps t is about 0.033, giving an exponential fade.
		var newColor     = Color.Lerp(currentColor, targetColor, Time.deltaTime * 2);
		
		Material.color = newColor;
	}
}
