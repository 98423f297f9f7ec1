/*
 * Shield visual that hands ExecuteIn 0.85 and a callback playing "Exist", and that fades its
 * material's _TintColor alpha in or out with coroutines.
 */
using System.Collections;
using UnityEngine;




public class GooShieldScript : MonoBehaviour {
	
	public Renderer Renderer;
	public Animation Animation;
	
	#region Functionality
	
	#region System
	
	void Awake() {
		this.ExecuteIn(0.85f, () => {
			Animation.Play("Exist");
		});
	}
	
	#endregion
	
	
	#region Public
	
	public void FadeIn() {
		StartCoroutine(fadeIn());
	}
	
	public void FadeOut() {
		StartCoroutine(fadeOut());
	}
	
	#endregion
	
	#region Private
	
	private IEnumerator fadeOut() {
		
		while (true) {
			
			// Renderer.material gives this renderer its own material instance, so objects sharing
			// the original material are not affected.
			Material Material = Renderer.material;
			
			Color color = Material.GetColor("_TintColor");
			// Alpha changes by 5 per second, so a full fade from 1 to 0 takes about 0.2 s; it is
			// clamped before writing, so it stays within 0 to 1.
			color.a -= Time.deltaTime * 5;
			if (color.a <= 0) color.a = 0;
			Material.SetColor("_TintColor", color);
			
			if (color.a <= 0) break;
			
			yield return new WaitForEndOfFrame();
		}
	}
	
	private IEnumerator fadeIn() {
		
		while (true) {
			
			Material Material = Renderer.material;
			
			Color color = Material.GetColor("_TintColor");
			color.a += Time.deltaTime * 5;
			if (color.a >= 1) color.a = 1;
			Material.SetColor("_TintColor", color);
			
			if (color.a >= 1) break;
			
			yield return new WaitForEndOfFrame();
		}
	}
	
	#endregion
	
	#endregion
	
}
