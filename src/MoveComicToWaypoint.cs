/*
 * Starts a one-time move to ToWaypoint without blocking the comic sequence.
 */
using UnityEngine;

public class MoveComicToWaypoint : ComicPanelEvent {

	public ComicWaypoint ToWaypoint;
	
	public override void Execute () {
		Blocks = false;

		if (Started)
			return;

		Started = true;

		ComicInputHandler.Instance.ComicMoveToPoint(ToWaypoint);
	}
}
