/*
 * Each frame sets the alpha of the named color on every material of a renderer, taken from a curve
 * sampled at the seconds this component has been updating.
 */
using UnityEngine;




public class MaterialFader : MonoBehaviour {
	
	public string ColorName = "_MainColor";
	public AnimationCurve AlphaCurve;
	public Renderer Renderer;
	
	private float time = 0;
	
	void Update() {
		time += Time.deltaTime;
		
		foreach (Material Material in Renderer.materials) {
			Color c = Material.GetColor(ColorName);
			c.a = AlphaCurve.Evaluate(time);
			Material.SetColor(ColorName, c);
		}
	}
}
