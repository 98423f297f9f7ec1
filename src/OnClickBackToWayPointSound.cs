/*
 * On click, this replays the current waypoint's event on the waypoint object and asks the chapter
 * audio singleton to choose music for that waypoint. It only does so while enabled and when the
 * input handler, its waypoint and the singleton all exist.
 */
using UnityEngine;

public class OnClickBackToWayPointSound : MonoBehaviour
{
    void OnClick()
    {
        if (enabled
        && InstancedMonoBehaviour<ComicInputHandler>.Instance != null
        && InstancedMonoBehaviour<ComicInputHandler>.Instance.CurrentWaypoint != null
        && InstancedMonoBehaviour<ComicInputHandler>.Instance.CurrentWaypoint.gameObject != null
        && Singleton<Audio_Chapter3_Adv>.Instance != null)
        {
            AudioNodesManager.PostEvent(InstancedMonoBehaviour<ComicInputHandler>.Instance.CurrentWaypoint.name, InstancedMonoBehaviour<ComicInputHandler>.Instance.CurrentWaypoint.gameObject);

            if (Singleton<Audio_Chapter3_Adv>.Instance)
            {
                Singleton<Audio_Chapter3_Adv>.Instance.ChooseMusic(InstancedMonoBehaviour<ComicInputHandler>.Instance.CurrentWaypoint);
            }
        }
    }
}
