/*
 * Sets this camera's aspect to width over height of To's world scale, 1 without To.
 */
using UnityEngine;

public class ForceAspectRatio : MonoBehaviour { 
	public GameObject To;
	
	
	void Start() {
		Do();
	}
	[ContextMenu("Execute")]
	void Do() {
		if (!To) {
			GetComponent<Camera>().aspect = 1f;
		} else {
			GetComponent<Camera>().aspect = To.transform.lossyScale.x / To.transform.lossyScale.y;
		}
	}
}
