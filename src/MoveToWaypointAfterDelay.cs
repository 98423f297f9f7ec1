/*
 * After a delay, advances the comic, but only if it is still at the given waypoint and that
 * waypoint has a next point.
 */
using UnityEngine;

public class MoveToWaypointAfterDelay : ComicPanelEvent
{
	public ComicWaypoint waypoint;
	public float delay = 2;

	public override void Execute()
	{
		Blocks = false;

		if (Started)
			return;

		Started = true;
		
		LAHelpers.ExecuteIn(delay, () => {
			if (waypoint != null && ComicInputHandler.Instance.CurrentWaypoint == waypoint && waypoint.Next != null)
			{
				ComicInputHandler.Instance.MoveToNextPoint();
				// If the condition fails, Finished is left as it was; since Blocks is off, nothing
				// waits on it.
				Finished = true;
			}
		});
	}
}
