using UnityEngine;

public class GetCurrentRoomCamera : MonoBehaviour 
{
	// There's always a chapter 2 exploration camera rendering the current room
	// Find the first one that's rendering the current waypoint
	public Camera GetCurrentCamera()
	{
		// Returns null when no exploration camera lists the input handler's current waypoint;
		// callers must handle that.
		Chapter2ExplorationCamera[] explorationCameras = FindObjectsOfType<Chapter2ExplorationCamera>();

		foreach ( Chapter2ExplorationCamera exploration in explorationCameras )
		{

			if (exploration != null)
			{
				// Cameras are checked in the order FindObjectsOfType returns them, so the first
				// match wins if two cameras list the same waypoint.
				foreach ( ComicWaypoint w in exploration.RenderActiveAtWaypoints )
				{

					if( w == InstancedMonoBehaviour<ComicInputHandler>.Instance.CurrentWaypoint )
					{

						Camera c = exploration.GetComponent<Camera>();
						return c;
						
					}
				}
			}

		}

		return null;
		
	}
}
