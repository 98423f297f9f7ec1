/*
 * Fades out its swirl 0.2 s after being created, then destroys itself 5 s later.
 */
using System.Collections;
using UnityEngine;




public class HealEffect : MonoBehaviour {
	
	public GameObject Swirl;
	
	void Awake() {
		StartCoroutine(Handle());
	}
	
	private IEnumerator Handle() {
		yield return new WaitForSeconds(0.2f);
		Swirl.FadeOut();
		yield return new WaitForSeconds(5);
		Destroy(gameObject);
	}
}
