/*
 * At Start, links currentWp to nextWp as its next waypoint.
 */
using UnityEngine;

public class SetNextWaypoint : MonoBehaviour
{
    public ComicWaypoint currentWp;
    public ComicWaypoint nextWp;
    void Start()
    {
        currentWp.Next = nextWp;
    }
}
