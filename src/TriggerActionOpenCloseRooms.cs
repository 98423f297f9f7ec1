/*
 * Closes and then opens sets of exploration rooms of both component kinds when triggered, either
 * at once or after Delay seconds. Nothing happens while adventure movement is locked; once that
 * check passes, the trigger is marked used straight away, even when the room changes are deferred.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Opens and closes rooms
/// </summary>
public class TriggerActionOpenCloseRooms : GenericTriggerAction
{

    #region Public Members

    //Rooms that will open...
    public List<Chapter2ExplorationCamera> OpenRooms;

    //Rooms that will close
    public List<Chapter2ExplorationCamera> CloseRooms;

    public List<Chapter2ExplorationCamera_New> OpenRoomsNew;
    public List<Chapter2ExplorationCamera_New> CloseRoomsNew;

    /// <summary>
    /// Zero or below applies the changes at once; a positive value defers them through
    /// LAHelpers.ExecuteIn by that many seconds.
    /// </summary>
    public float Delay = -1f;

    #endregion

    #region UnityScript Methods

    /// <summary>
    /// Opens the OpenRoom and closes the CloseRoom
    /// </summary>
    public override void DoAction(TriggerBase b)
    {
        if (InstancedMonoBehaviour<ComicInputHandler>.Instance.IsLocked(ComicInputHandler.LockType.ADVENTURE_MOVEMENT))
        {
            return;
        }

        if (Delay <= 0f)
        {
            // Closing runs first, so a room that appears in both a close list and an open list
            // ends open and revealed.
            foreach (var room in CloseRooms)
            {
                room.RoomOpen = false;
                room.Revealed = false;

            }
            foreach (var room in OpenRooms)
            {
                // Opened rooms are always revealed and marked open before Display is called.
                room.Revealed = true;
                room.RoomOpen = true;
                room.Display();
            }

            foreach (var room in CloseRoomsNew)
            {
                if (room != null)
                {
                    room.RoomOpen = false;
                    room.Revealed = false;
                }
            }
            // New-style rooms are revealed and marked open before Do is called on them.
            foreach (var room in OpenRoomsNew)
            {
                room.Revealed = true;
                room.RoomOpen = true;
                room.Do();
            }

        }
        else
        {
            LAHelpers.ExecuteIn(Delay, () => {
                foreach (var room in CloseRooms)
                {
                    room.RoomOpen = false;
                    room.Revealed = false;

                }
                foreach (var room in OpenRooms)
                {
                    room.Revealed = true;
                    room.RoomOpen = true;
                    room.Display();
                }

                foreach (var room in CloseRoomsNew)
                {
                    // In the delayed path, closed new-style rooms only have RoomOpen cleared, and
                    // their Revealed value is kept.
                    room.RoomOpen = false;
                }
                foreach (var room in OpenRoomsNew)
                {
                    room.Revealed = true;
                    room.RoomOpen = true;
                    room.Do();
                }
            });
        }

        b.Use();
    }

    #endregion
}
