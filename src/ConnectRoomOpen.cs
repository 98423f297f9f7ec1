/*
 * Each physics step, copies TiedTo's RoomOpen flag onto Connectee so the two match.
 */
using UnityEngine;

public class ConnectRoomOpen : MonoBehaviour {

    public Chapter2ExplorationCamera Connectee;
    public Chapter2ExplorationCamera TiedTo;

    void FixedUpdate()
    {
        Connectee.RoomOpen = TiedTo.RoomOpen;
    }
}
