/*
 * Runs once to close some exploration rooms and open and reveal others.
 */
using System.Collections.Generic;

public class OpenCloseRoomsPanelEvent : ComicPanelEvent {
    public List<Chapter2ExplorationCamera> OpenRooms;
    public List<Chapter2ExplorationCamera> CloseRooms;

    public override void Execute()
    {
        if (Started)
            return;

        Started = true;

        // Closing runs first, so a room in both lists ends up open.
        foreach(var c in CloseRooms)
        {
            c.RoomOpen = false;
            c.Revealed = false;
        }

        foreach (var c in OpenRooms)
        {
            c.Revealed = true;
            c.RoomOpen = true;
            c.Display(false);
        }

    }
}
