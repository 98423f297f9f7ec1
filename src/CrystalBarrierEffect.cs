/*
 * Coroutines that play an appear or disappear animation once per change in visibility; isVisible
 * keeps repeated Show or Hide calls from replaying a clip.
 */
using System.Collections;
using UnityEngine;




public class CrystalBarrierEffect : MonoBehaviour {
	
	public new Animation animation;
	public string appearAnimationName = "Appear";
	public string disappearAnimationName = "Disappear";
	
	private bool isVisible = false;
	
	public IEnumerator Show() {
		if (!isVisible) {
			isVisible = true;
			if (animation != null && appearAnimationName != string.Empty) {
				// At speed 0.4 a clip runs 2.5 times its length, but the wait below is 1.4 times
				// the length; for example, a 1 s clip plays for 2.5 s while Show resumes after 1.4
				// s.
				animation[appearAnimationName].speed = 0.4f;
				animation.gameObject.SetActive(true);
				animation.Stop();
				animation.Play(appearAnimationName);
				yield return new WaitForSeconds(animation[appearAnimationName].length * 1.4f);
			}
		}
		yield return null;
	}
	
	public IEnumerator Hide() {
		if (isVisible) {
			isVisible = false;
			if (animation != null && disappearAnimationName != string.Empty) {
				animation.Stop();
				animation.Play(disappearAnimationName);
				yield return new WaitForSeconds(animation[disappearAnimationName].length);
				// The object is deactivated only after the disappear clip's full length has
				// passed.
				animation.gameObject.SetActive(false);
			}
		}
		yield return null;
	}
	
	public void DestroyBarrier() {
		StopAllCoroutines();
		Destroy(this.gameObject);
	}
}
