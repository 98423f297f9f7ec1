using UnityEngine;

/// <summary>
/// Has no Started guard, so it teleports every time it is executed.
/// </summary>
public class TeleportComic : ComicPanelEvent
{
	public ComicWaypoint ToWaypoint;

	public override void Execute ()
	{
		ComicInputHandler.Instance.TeleportTo(ToWaypoint);
	}
}
