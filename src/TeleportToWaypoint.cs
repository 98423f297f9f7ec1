/*
 * Jumps the comic input handler to Waypoint, optionally advances to the next point afterwards, and
 * then calls Use on the firing trigger.
 */
using UnityEngine;

public class TeleportToWaypoint : GenericTriggerAction
{
    public ComicWaypoint Waypoint;
    public bool MoveToNext = false;
    public override void DoAction(TriggerBase b)
    {
        InstancedMonoBehaviour<ComicInputHandler>.Instance.TeleportTo(Waypoint);
        if (MoveToNext)
        {
            InstancedMonoBehaviour<ComicInputHandler>.Instance.MoveToNextPoint();
        }
        b.Use();
    }
}
