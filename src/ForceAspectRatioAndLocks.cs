/*
 * Sets a combat camera's aspect from ForceAspectTo's world scale and forwards clicks on its
 * display collider to the combat challenge. A click passes only when no dialog is shown, no UI
 * object is selected or hovered, and an input handler exists. Unlike the exploration cameras, it
 * passes the remapped ray to Challenge instead of raycasting for triggers.
 */
using UnityEngine;

public class ForceAspectRatioAndLocks : MonoBehaviour { 
	public GameObject ForceAspectTo;
	
	public GameObject EnemyHealthLock;
	public GameObject HealthLock;
	public GameObject TopLeft;
	
	public BoxCollider Collider;
	public UpdatedCombatChallenge Challenge;
	
	Camera cam;
	void Start() {
		Do();
		cam = GetComponent<Camera>();
	}
	void Update() {
		if (Input.GetMouseButtonDown(0) && Collider) 
		{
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

			Ray ray = InstancedMonoBehaviour<ComicCamera>.Instance.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if (Collider.Raycast(ray, out hit, 100f)) 
			{
				// Local -0.5 to 0.5 on the collider becomes viewport 0 to 1, so a hit at the
				// centre gives (0.5, 0.5).
				Vector3 hitPos = hit.collider.transform.InverseTransformPoint(hit.point) + (Vector3.one * 0.5f);
				
				Ray r = this.GetComponent<Camera>().ViewportPointToRay(hitPos);
				Debug.DrawRay(r.origin, r.direction * 100, Color.yellow, 10f);

				// The challenge receives the ray cast from this camera's view and decides what it
				// hits.
				Challenge.HandleInput(r);
			}
		}
	}
	
	[ContextMenu("Execute")]
	void Do() {
		if (!ForceAspectTo) {
			GetComponent<Camera>().aspect = 1f;
		} else {
			GetComponent<Camera>().aspect = ForceAspectTo.transform.lossyScale.x / ForceAspectTo.transform.lossyScale.y;
		}
	}
}
