/*
 * A per-room camera renders into render textures shared through an RTManager and passes clicks on
 * its display surface to triggers in the room it films. Start looks up the RTManager, turns the
 * camera off and sets its aspect. FixedUpdate fades the display colour by the Revealed and
 * RoomOpen flags, opens the room once the player stands at a render-active waypoint, and moves the
 * camera between rt1, rt2 and the empty texture through two coroutines. Update maps a click on
 * CameraCollider into this camera's viewport and fires any TriggerBase it hits.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Chapter2ExplorationCamera_New : MonoBehaviour {
	/// <summary>
	/// Surface that shows this camera's image; Update turns a hit on it into a ray from this
	/// camera.
	/// </summary>
	public Collider CameraCollider;
	/// <summary>
	/// Data saved under the name RoomOpen loads into this field; the property below reads and
	/// writes it with no side effects.
	/// </summary>
	[UnityEngine.Serialization.FormerlySerializedAs("RoomOpen")][SerializeField]
	public bool roomOpen;
	public bool RoomOpen {
		get {
			return roomOpen;
		} set {
			roomOpen = value;
		}
	}
	public bool Revealed;
	public Renderer Renderer;
	public Color CurrentColor = Color.white;
	private Camera camera;
	private RTManager rtManager;
	/// <summary>
	/// Set by the waypoint event and cleared by the next FixedUpdate, which then skips everything
	/// after the colour update once.
	/// </summary>
	private bool renderOnce = false;
	public GameObject ForceAspectTo;
	public List<ComicWaypoint> RenderActiveAtWaypoints;
	public List<ComicWaypoint> InputActiveAtWaypoints;
	public List<ComicWaypoint> RenderOnceAtWaypoints;
	/// <summary>
	/// Stamps start at -1 so the first call always computes, since Time.time is never below -0.5.
	/// </summary>
	private float lastRenderActiveCheck = -1f;
	private bool lastRenderActiveCheckValue;
	private float lastInputRenderActiveCheck = -1f;
	private bool lastInputRenderActiveCheckValue;
	/// <summary>
	/// Guards the waypoint scan in FixedUpdate so ForceOpenRoom runs only until the room opens;
	/// reset when the camera drops back to the empty texture.
	/// </summary>
	private bool hasBeenOpened = false;
	public bool ForceRender;
	private void Start() {
		// A scene object named RTManager with an RTManager component must exist, or GetComponent
		// is called on null.
		rtManager = GameObject.Find("RTManager").GetComponent<RTManager>();
		camera = GetComponent<Camera>();
		roomOpen = false;
		Revealed = false;
		camera.enabled = false;
		Do(true);
		if (Renderer) {
			CurrentColor = Color.white;
			Renderer.material.color = CurrentColor;
			// The event is only needed when there are render-once waypoints.
			if (RenderOnceAtWaypoints.Count > 0) {
				InstancedMonoBehaviour<ComicInputHandler>.Instance.MovingToWaypoint += new ComicInputHandler.ComicWaypointHandler(Instance_MovingToWaypoint);
			}
		}
	}

	void Instance_MovingToWaypoint (ComicWaypoint wp)
	{
		if (RenderOnceAtWaypoints.Contains (wp)) {
			renderOnce = true;
		}
	}

	/// <summary>
	/// Reports whether the player is at, or heading to, a render-active waypoint, or ForceRender is
	/// set; a result is reused for up to half a second.
	/// </summary>
	public bool IsRenderActive() {
		if (ForceRender) {
			return true;
		}
		if (Time.time < lastRenderActiveCheck + 0.5f) {
			return lastRenderActiveCheckValue;
		}
		// The stamp is pushed back by up to 0.2 s, so the next recompute comes 0.3 to 0.5 s later:
		// a check at 10.0 with Random.value 0.5 stores 9.9 and recomputes from 10.4 on.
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

	/// <summary>
	/// The open and revealed gates return false before the cache, leaving the cached value
	/// untouched.
	/// </summary>
	public bool IsInputActive() {
		if (!RoomOpen) {
			return false;
		}
		if (!Revealed) {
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
	/// <summary>
	/// Black hides an unrevealed room, grey marks a revealed but closed one, white an open one.
	/// </summary>
	Color GetColor() {
		if (!Revealed) {
			return Color.black;
		}
		if (!RoomOpen) {
			return ExplorationCamera.INACTIVE_COLOR;
		}
		return ExplorationCamera.ACTIVE_COLOR;
	}
	
	void FixedUpdate() {
		if (camera == null) {return;}
		if (!ForceAspectTo) {
			GetComponent<Camera>().aspect = 1f;
		} else {
			camera.aspect = ForceAspectTo.transform.lossyScale.x / ForceAspectTo.transform.lossyScale.y;
		}
		// Moves a fraction of the way each step: at a 0.02 s step that is 6% of the gap, so the
		// fade is gradual, not instant.
		CurrentColor = Color.Lerp(CurrentColor, GetColor(), Time.deltaTime * 3f);
		if (Renderer) {
			Renderer.material.color = CurrentColor;
		}
		if (renderOnce) {
			renderOnce = false;	
			return;
		}
		// Standing on any render-active waypoint reveals and opens the room.
		if (!hasBeenOpened && InstancedMonoBehaviour<ComicInputHandler>.Instance) {
			foreach (var wp in RenderActiveAtWaypoints) {
				if (wp == InstancedMonoBehaviour<ComicInputHandler>.Instance.CurrentWaypoint) {
					hasBeenOpened = true;
					ForceOpenRoom();
				}
			}
		}
		
		// Starts DelayRoom again on each step until it has put the camera on rt1.
		if (RoomOpen && Revealed && camera.targetTexture != rtManager.rt1) {
			StartCoroutine("DelayRoom");
		}
		// Closing goes rt1 to rt2, with the camera switched off shortly after, then to the empty
		// texture once the colour has faded to black; both checks can pass in one step.
		if (!Revealed) {
			if (camera.targetTexture == rtManager.rt1) {
				camera.targetTexture = rtManager.rt2;
				Material[] mats = Renderer.materials;
				mats[0] = rtManager.rt2Material;
				Renderer.materials = mats;
				StartCoroutine("DelayTurnOffCam");
			}
			
			if (camera.targetTexture == rtManager.rt2) {
				if (Renderer.material.color == Color.black) {
					Material[] mats = Renderer.materials;
					mats[0] = rtManager.emptyMaterial;
					Renderer.materials = mats;
					camera.targetTexture = rtManager.empty;
					hasBeenOpened = false;
				}
			}
		}
		// Without an input handler the camera just turns on after the first second of the level.
		if (!InstancedMonoBehaviour<ComicInputHandler>.Instance) {
			if (Time.timeSinceLevelLoad > 1f) {
				camera.enabled = true;
			}
			return;
		}
		if (InstancedMonoBehaviour<LevelScript>.Instance.IsAdventureChallengePlaying) {
			camera.enabled = false;
			return;
		}
	}

	IEnumerator DelayTurnOffCam() {
		yield return new WaitForSeconds(0.01f);
		camera.enabled = false;
	}
	/// <summary>
	/// Puts the camera and its display material on rt1, marks the room opened and turns the camera
	/// on.
	/// </summary>
	IEnumerator DelayRoom() {
		yield return new WaitForSeconds(0.001f);
		camera.targetTexture = rtManager.rt1;
		Material[] mats = Renderer.materials;
		mats[0] = rtManager.rt1Material;
		Renderer.materials = mats;
		hasBeenOpened = true;
		camera.enabled = true;
	}
	void Update() {
		if (camera == null) {return;}
		if (Input.GetMouseButtonDown(0) && CameraCollider) {
			if (!IsInputActive()) {
				return;
			}
			if (InstancedMonoBehaviour<DialogSystem>.Instance != null && InstancedMonoBehaviour<DialogSystem>.Instance.IsShown) {
				return;
			}
			if (UICamera.selectedObject != null || UICamera.hoveredObject != null) {
				return;
			}
			if (!InstancedMonoBehaviour<ComicInputHandler>.Instance) {  
				return;
			}
			if (InstancedMonoBehaviour<ComicInputHandler>.Instance.IsLocked(ComicInputHandler.LockType.ADVENTURE)) {
				return;
			}
			Ray ray = InstancedMonoBehaviour<ComicCamera>.Instance.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if (CameraCollider.Raycast(ray, out hit, 100f)) {
				// A point on the collider in local coordinates -0.5 to 0.5 becomes viewport 0 to
				// 1: local (0.25, -0.5) gives viewport (0.75, 0).
				Vector3 hitPos = hit.collider.transform.InverseTransformPoint(hit.point) + (Vector3.one * 0.5f);
				
				Ray r = camera.ViewportPointToRay(hitPos);
				Debug.DrawRay(r.origin, r.direction * 100, Color.yellow, 10f);
				
				
				
				if (Physics.Raycast(r, out hit, 100f)) {
					
					TriggerBase t = hit.collider.gameObject.GetComponent<TriggerBase>();
					if (t) {
						t.Trigger();
					}
				}
			}
		}
	}
	[ContextMenu("Update Aspect Ratio")]
	public void UpdateAspectRatio() {
		if (!ForceAspectTo) {
			camera.aspect = 1f;
		} else {
			camera.aspect = ForceAspectTo.transform.lossyScale.x / ForceAspectTo.transform.lossyScale.y;
		}
	}

	[ContextMenu("Execute")]
	public void Do(bool force = false) {
		if (camera == null) {
			camera = GetComponent<Camera>();
			if (camera == null) {
				return;
			}
		}
		
		if (force || !Application.isPlaying) {
			if (!ForceAspectTo) {
				camera.aspect = 1f;
			} else {
				camera.aspect = ForceAspectTo.transform.lossyScale.x / ForceAspectTo.transform.lossyScale.y;
			}
			return;
		}
		if (!RoomOpen) {
			camera.enabled = false;
			return;
		}
		if (!ForceAspectTo) {
			camera.aspect = 1f;
		} else {
			camera.aspect = ForceAspectTo.transform.lossyScale.x / ForceAspectTo.transform.lossyScale.y;
		}
		
		camera.enabled = true;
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
	/// <summary>
	/// Draws red lines to other cameras that share this camera's target texture.
	/// </summary>
	void OnDrawGizmosSelected() {
		var all = GameObject.FindObjectsOfType<Chapter2ExplorationCamera>();
		foreach (var item in all) {
			if (item == this) {
				continue;
			}
			if (item.GetComponent<Camera>().targetTexture == GetComponent<Camera>().targetTexture) {
				Gizmos.color = Color.red;
				Gizmos.DrawLine(Renderer.transform.transform.position, item.Renderer.transform.position);
			}
		}
	}
	
	private void ForceOpenRoom() {
		roomOpen = true;
		Revealed = true;
	}
}
