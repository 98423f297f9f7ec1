using UnityEngine;

/// <summary>
/// Teleports to ToWaypoint and then moves on to NextWaypoint, once only.
/// </summary>
public class TeleportComicAndStartMovingToSpecificWaypoint : ComicPanelEvent
{
	public ComicWaypoint ToWaypoint;
	public ComicWaypoint NextWaypoint;
	
	public override void Execute ()
	{
		//Reset blocks. For some reason the inspector forgets this?
		Blocks = false;
		//must only run once!
		if(Started) return;
		Started = true;

		ComicInputHandler.Instance.TeleportTo(ToWaypoint);

		ComicInputHandler.Instance.AdventureMoveToPoint(NextWaypoint);
	}
}
