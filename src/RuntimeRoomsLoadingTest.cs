/*
 * Two buttons swap the room shown. Each press destroys the room held in currentRoom, loads a room
 * prefab from Resources by path, instantiates it and keeps the new instance.
 */
using UnityEngine;

public class RuntimeRoomsLoadingTest : MonoBehaviour {

    /// <summary>
    /// Only the latest instance is kept, so the next press destroys it before loading another room.
    /// </summary>
    GameObject currentRoom;
    // Use this for initialization
	void Start () {
	
	}

    void OnGUI()
    {
        if (GUI.Button(new Rect(200, 200, 200, 80), "Load Room 20"))
        {
            if (currentRoom != null)
                Destroy(currentRoom);
            GameObject room = Resources.Load<GameObject>(ResourceManager.ChapterFourResources.NightSceneResources.RoomsPath.ROOM20);
            currentRoom = Instantiate(room) as GameObject;
        }

        if (GUI.Button(new Rect(200, 300, 200, 80), "Load Next Room 21"))
        {
            if (currentRoom != null)
                Destroy(currentRoom);
            GameObject room = Resources.Load<GameObject>(ResourceManager.ChapterFourResources.NightSceneResources.RoomsPath.ROOM21);
            currentRoom = Instantiate(room) as GameObject;
        }
    }
}
