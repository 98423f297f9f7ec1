using UnityEngine;

/// <summary>
/// Teleports once, then counts as finished so its collection can unregister.
/// </summary>
public class TeleportComic : ComicPanelEvent
{
	public ComicWaypoint ToWaypoint;

	public override void Execute ()
	{
		if (Started) return;
		Started = true;
		ComicInputHandler.Instance.TeleportTo(ToWaypoint);
		Finished = true;
	}
}
