/*
 * Once-only comic event that teleports to ToWaypoint and then moves on to the next point, either
 * at once or after Delay seconds through LAHelpers.ExecuteIn. Finished is set only after the move,
 * so a delayed event stays unfinished until the callback runs. Blocks is forced false on every
 * call, even repeat ones.
 */
using UnityEngine;

public class TeleportComicAndStartMoving : ComicPanelEvent
{
    public ComicWaypoint ToWaypoint;
    public float Delay;

    public override void Execute()
    {
        //Reset blocks. For some reason the inspector forgets this?
        Blocks = false;
        //must only run once!
        if (Started) return;
        Started = true;

        if (Delay > 0)
        {
            LAHelpers.ExecuteIn(Delay, () => 
            {
                ComicInputHandler.Instance.TeleportTo(ToWaypoint);
                ComicInputHandler.Instance.MoveToNextPoint(true);
                Finished = true;
            });
        }
        else
        {
            ComicInputHandler.Instance.TeleportTo(ToWaypoint);
            ComicInputHandler.Instance.MoveToNextPoint(true);
            Finished = true;
        }

    }
}
