/*
 * Turns a mouse click into a walk target for the ramp character. The click ray must hit
 * CameraCollider, and the local hit point becomes a viewport position for CurrentCamera, whose ray
 * finds a world point. A downward ray from that point must reach an object named WalkCollider.
 */
using UnityEngine;

public class Ch3_DrippingMiniGame_WalkColliders : MonoBehaviour
{

    public Collider CameraCollider;
    public Camera CurrentCamera;
    public ComicWaypoint ThisWaypoint;

    private Ch3_DrippingMiniGame_GameHandler MiniGH;
    private Ch3_DrippingMiniGame_CharController CC;

    void Start()
    {
        MiniGH = FindObjectOfType<Ch3_DrippingMiniGame_GameHandler>();
        CC = GetComponent<Ch3_DrippingMiniGame_CharController>();
    }

	// Update is called once per frame
	void Update ()
	{
		if (Input.GetMouseButtonDown(0) && CameraCollider && CurrentCamera && ComicInputHandler.Instance.CurrentWaypoint == ThisWaypoint)
		{
			Ray MousePosInWorld = ComicCamera.Instance.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
			RaycastHit HitInfo;
		    if (CameraCollider.Raycast(MousePosInWorld, out HitInfo, 100f))
		    {
				// For a collider spanning local -0.5 to 0.5, adding 0.5 maps it onto viewport 0 to
				// 1. For example, local x -0.5 becomes viewport x 0.
				var v3ColliderPoint = HitInfo.collider.transform.InverseTransformPoint(HitInfo.point) + Vector3.one * 0.5f;
		        var CC_Collider_ray = CurrentCamera.ViewportPointToRay(v3ColliderPoint);
				float dist = 100f;
				RaycastHit CC_Collider_hit;
				if (Physics.Raycast(CC_Collider_ray, out CC_Collider_hit, dist))
				{
					RaycastHit CC_WalkCollider_hit;
					if (Physics.Raycast(CC_Collider_hit.point, -transform.up, out CC_WalkCollider_hit, dist))
			        {
						if (CC_WalkCollider_hit.transform.name == "WalkCollider")
			            {
							// Keeps the clicked x and z but takes the height from the walk surface
							// below.
							Vector3 v3Hit = new Vector3(CC_Collider_hit.point.x, CC_WalkCollider_hit.point.y, CC_Collider_hit.point.z);
							CC.Move(v3Hit,MiniGH.Ramps[MiniGH.CurrentRamp].MoveDirection);
			            }
			        }
			    }
			}
		}
	}
}
