/*
 * A camera shows a room on a display surface while the player is at or heading to one of its
 * waypoints and sends clicks on that surface to triggers in the room. FixedUpdate turns the camera
 * on or off and fades the display colour, and Update remaps clicks. ForceDisabled overrides
 * everything and keeps the camera off.
 */
using UnityEngine;
using System.Collections.Generic;

public class ExplorationCamera : MonoBehaviour 
{
	/// <summary>
	/// Shared with the chapter 2 camera, which fades toward these colours.
	/// </summary>
	public static readonly Color ACTIVE_COLOR = Color.white;
	public static readonly Color INACTIVE_COLOR = new Color(0.5f, 0.5f, 0.5f);
	public float PanSpeed;
	public float LimitX;
	public float LimitY;
	public Collider CameraCollider;
	public bool ForceDisabled = true;
	public Renderer Renderer;
	[System.NonSerialized]
	public Color CurrentColor = Color.white;
	
	public List<ComicWaypoint> RenderActiveAtWaypoints;
	public List<ComicWaypoint> InputActiveAtWaypoints;
	private float lastRenderActiveCheck = -1f;
	private bool lastRenderActiveCheckValue;
	private float lastInputRenderActiveCheck = -1f;
	private bool lastInputRenderActiveCheckValue;
	
	void Start () 
	{
		if (Renderer) {
			CurrentColor = Color.white;
			// sharedMaterial is the material asset itself, so every renderer using it takes this
			// colour.
			Renderer.sharedMaterial.color = CurrentColor;
		}
	}
	
	void FixedUpdate () 
	{
		// Checks run in priority order: disabled, no input handler, adventure playing, then
		// waypoint activity.
		if (ForceDisabled) {
			this.GetComponent<Camera>().enabled = false;
			return;
		}
		if (!InstancedMonoBehaviour<ComicInputHandler>.Instance) {
			if (Time.timeSinceLevelLoad > 1f)
				this.GetComponent<Camera>().enabled = true;
			return;
		}
		
		if (InstancedMonoBehaviour<LevelScript>.Instance.IsAdventureChallengePlaying)
		{
			//If an adventure, disable rendering so that only 1 2dtoolkit camera is active				
			this.GetComponent<Camera>().enabled = false;
			return;
		}
		
		// During the first second the camera always renders, whatever the waypoints.
		if (Time.timeSinceLevelLoad > 1f) {
			if (IsRenderActive()) {
				this.GetComponent<Camera>().enabled = true;
				// Factor 5 closes about 10% of the gap per 0.02 s step.
				CurrentColor = Color.Lerp(CurrentColor, ExplorationCamera.ACTIVE_COLOR, Time.deltaTime * 5f);
			} else {
				this.GetComponent<Camera>().enabled = false;	
				CurrentColor = Color.Lerp(CurrentColor, ExplorationCamera.INACTIVE_COLOR, Time.deltaTime * 5f);
			}
		
			if (Renderer) {
				Renderer.sharedMaterial.color = CurrentColor;
			}
		} else {
			this.GetComponent<Camera>().enabled = true;
		}
	}

	public bool IsRenderActive() {
		if (ForceDisabled) {
			return false;
		}
		// Same half-second cache as input checks, stamped up to 0.2 s early, so a result at 10.0
		// with Random.value 0.5 is reused until 10.4.
		if (Time.time < lastRenderActiveCheck + 0.5f) {
			return lastRenderActiveCheckValue;
		}
		lastRenderActiveCheck = Time.time - Random.value * 0.2f;
		foreach (var wp in RenderActiveAtWaypoints) {
			if (wp == null) {
				continue;
			}
			if (wp == InstancedMonoBehaviour<ComicInputHandler>.Instance.CurrentWaypoint || wp == InstancedMonoBehaviour<ComicInputHandler>.Instance.ToWaypoint) {
				lastRenderActiveCheckValue = true;
				return true;
			}
		}
		lastRenderActiveCheckValue = false;
		return false;
	}
	public bool IsInputActive() {
		if (ForceDisabled) {
			return false;
		}
		if (Time.time < lastInputRenderActiveCheck + 0.5f) {
			return lastInputRenderActiveCheckValue;
		}
		lastInputRenderActiveCheck = Time.time - Random.value * 0.2f;
		foreach (var wp in InputActiveAtWaypoints) {
			if (wp == InstancedMonoBehaviour<ComicInputHandler>.Instance.CurrentWaypoint || wp == InstancedMonoBehaviour<ComicInputHandler>.Instance.ToWaypoint) {
				lastInputRenderActiveCheckValue = true;
				return true;
			}
		}
		lastInputRenderActiveCheckValue = false;
		return false;
	}
	
	void Update()
	{
		if (Input.GetMouseButtonDown(0) && CameraCollider) 
		{
			if (!IsInputActive()) {
				return;
			}
			if (InstancedMonoBehaviour<DialogSystem>.Instance != null && InstancedMonoBehaviour<DialogSystem>.Instance.IsShown) 
			{
				return;	
			}
			
			if (UICamera.selectedObject != null || UICamera.hoveredObject != null) 
			{
				return;	
			}
			if (!InstancedMonoBehaviour<ComicInputHandler>.Instance) {	
				return;
			}
			
			if (InstancedMonoBehaviour<ComicInputHandler>.Instance.IsLocked(ComicInputHandler.LockType.ADVENTURE)) {
				return;
			}
			// Ray from the main comic camera through the mouse, tested only against this display's
			// collider within 100 units.
			Ray ray = InstancedMonoBehaviour<ComicCamera>.Instance.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if (CameraCollider.Raycast(ray, out hit, 100f)) 
			{
				// Local -0.5 to 0.5 on the collider maps to viewport 0 to 1 for this camera.
				Vector3 hitPos = hit.collider.transform.InverseTransformPoint(hit.point) + (Vector3.one * 0.5f);
				
				Ray r = this.GetComponent<Camera>().ViewportPointToRay(hitPos);
				Debug.DrawRay(r.origin, r.direction * 100, Color.yellow, 10f);
														
				if (Physics.Raycast(r, out hit, 100f))
				{
					
					TriggerBase t = hit.collider.gameObject.GetComponent<TriggerBase>();
					if (t) {
						t.Trigger();
					}
				}
			}
		}
	}
}
