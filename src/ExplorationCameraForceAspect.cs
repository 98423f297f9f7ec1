/*
 * Adds a forced aspect ratio to the exploration camera, taken from the local scale of
 * ForceAspectTo, or 1 without it. Do keeps the camera off while ForceDisabled is set. SetState
 * stores its argument in ForceDisabled, runs Do only when it is true, and then sets the camera's
 * enabled flag to it.
 */
using UnityEngine;

public class ExplorationCameraForceAspect : ExplorationCamera { 
	public GameObject ForceAspectTo;
	public void SetState(bool state) {
		ForceDisabled = state;
		if (state) {
			Do();
		}
		this.GetComponent<Camera>().enabled = state;
	}
	void Start() {
		Do();
	}
	[ContextMenu("Execute")]
	void Do() {
		if (ForceDisabled) {
			this.GetComponent<Camera>().enabled = false;
			return;
		}
		
		if (!ForceAspectTo) {
			GetComponent<Camera>().aspect = 1f;
		} else {
			GetComponent<Camera>().aspect = ForceAspectTo.transform.localScale.x / ForceAspectTo.transform.localScale.y;
		}
		
		this.GetComponent<Camera>().enabled = true;
	}
	
	[ContextMenu("Copy Render To Input")]
	void CopyRenderToInput() {
		foreach (var wp in RenderActiveAtWaypoints) {
			if (InputActiveAtWaypoints.Contains(wp)) {
				continue;
			}
			InputActiveAtWaypoints.Add(wp);
		}
	}
	
	
}
