/*
 * Extends the camera-move trigger so that it also closes and opens two sets of rooms before moving
 * to the waypoint. While adventure movement is locked nothing happens; otherwise the rooms change
 * at once, or after 95% of Delay, and then the base DoAction moves the camera, at once or after
 * the full Delay.
 */
using System.Collections.Generic;
using UnityEngine;

public class TriggerActionMoveAndOpenRooms : TriggerActionMoveAdventureCamera {

	public List<Chapter2ExplorationCamera> OpenRooms;
	public List<Chapter2ExplorationCamera> CloseRooms;

	public List<Chapter2ExplorationCamera_New> OpenRoomsNew;
	public List<Chapter2ExplorationCamera_New> CloseRoomsNew;


	public override void DoAction (TriggerBase b)
	{
		if (InstancedMonoBehaviour<ComicInputHandler>.Instance.IsLocked(ComicInputHandler.LockType.ADVENTURE_MOVEMENT))
		{
			return;
		}

		if (Delay <= 0f)
		{
			// Close lists run before open lists, so a room listed in both ends up open.
			foreach (var room in CloseRooms)
			{
                if (room != null)
                {
                    room.RoomOpen = false;
                    room.Revealed = false;

                    Debug.Log("Room closed by: " + gameObject);
                }
			}

			foreach (var room in OpenRooms)
			{
                // Rooms on the RT system are opened and displayed, but their Revealed flag is left
                // unchanged.
                if (!room.isUsingRTSystem)
                {
                    room.Revealed = true;
                    Debug.Log("Revealed: " + room.gameObject.name);

                }
                room.RoomOpen = true;
				room.Display();

                Debug.Log("Room opened by: " + gameObject);
            }
			foreach (var room in CloseRoomsNew)
			{
                if (room != null)
                {
                    room.RoomOpen = false;
                    room.Revealed = false;

                    Debug.Log("Room closed by: " + gameObject);
                }
            }

			foreach (var room in OpenRoomsNew)
			{
				room.RoomOpen = true;
				room.Do();

                Debug.Log("Room opened by: " + gameObject);
            }
		}
		else
		{
			// Scaled to 95%, so with a Delay of 2 the rooms switch at 1.9 s, just before the base
			// class moves the camera at 2 s.
			LAHelpers.ExecuteIn(Delay * .95f, () => {
				foreach (var room in CloseRooms)
				{
					room.RoomOpen = false;
					room.Revealed = false;
				}

				foreach (var room in OpenRooms)
				{
					if (!room.isUsingRTSystem)
					{
						room.Revealed = true;
						Debug.Log("Revealed: " + room.gameObject.name);

					}
					room.RoomOpen = true;
					room.Display();
				}

				foreach (var room in CloseRoomsNew)
				{
					// In the delayed path, closed new-style rooms only have RoomOpen cleared and
					// keep their Revealed value.
					room.RoomOpen = false;
				}

				foreach (var room in OpenRoomsNew)
				{
					room.RoomOpen = true;
					room.Do();
				}
			});
		}

		// The base class performs the waypoint move and the page sound, using the same Delay.
		base.DoAction (b);
		b.Use();
	}
}
