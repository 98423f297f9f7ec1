/*
 * A node in a chain of camera stops. Each waypoint holds a Next link, fallback successors, and a
 * Previous link that Awake fills in on those successors. It also carries the MovementCurve used
 * when the camera leaves it. GetNextWaypoint chooses the first active successor; the remaining
 * methods draw editor gizmos or are context-menu helpers that create, rename and register
 * waypoints.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class ComicWaypoint : MonoBehaviour
{
    public ComicWaypoint Next;
    public List<ComicWaypoint> BackupNextWaypoints;
    public ComicWaypoint Previous;

    public AnimationCurve MovementCurve;

    /// <summary>
    /// Prefers Next when active, otherwise the first active backup in list order. If none is active
    /// it still returns Next, which may be inactive or null.
    /// </summary>
    public ComicWaypoint GetNextWaypoint()
    {
        if (Next != null && Next.gameObject.activeInHierarchy)
            return Next;

        foreach (ComicWaypoint wp in BackupNextWaypoints)
        {
            if (wp.gameObject.activeInHierarchy)
                return wp;
        }
        return Next;
    }

    /// <summary>
    /// Sets Previous on Next and on every backup, so a waypoint reached from several others keeps
    /// the last one to run Awake. Also forces the local Z to -2.
    /// </summary>
    void Awake()
    {
        if (Next != null)
        {
            Next.Previous = this;
        }

        foreach (ComicWaypoint wp in BackupNextWaypoints)
        {
            wp.Previous = this;
        }

        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -2);
    }

    /// <summary>
    /// Draws a red line from one unit right of the waypoint toward Next. Its length is the curve's
    /// second key value times the distance; for example, a value of 0.5 and a distance of 10 give a
    /// 5-unit line. Nothing is drawn with fewer than two keys.
    /// </summary>
    void OnDrawGizmos()
    {
        if (Next != null)
        {
            //get mid-curve lerp value
            if (MovementCurve.keys.Length < 2)
                return;

            float curveLerp = MovementCurve.keys[1].value;

            Vector3 dir = Next.transform.position - transform.position;

            Gizmos.color = Color.red;
            Gizmos.DrawLine(transform.position + Vector3.right, transform.position + dir.normalized * (dir.magnitude * curveLerp));
        }

        Gizmos.color = Color.white;
    }

    void OnDrawGizmosSelected()
    {
        if (InstancedMonoBehaviour<ComicInputHandler>.Instance == null)
            return;

        Gizmos.color = Color.white;

        float horOffset = 1.3333334f;

        // Draws three lines from the waypoint: up by twice CameraOffset, and left and right by
        // horOffset times CameraOffset.
        Gizmos.DrawLine(transform.position, transform.position + InstancedMonoBehaviour<ComicInputHandler>.Instance.CameraOffset * 2 * Vector3.up);
        Gizmos.DrawLine(transform.position, transform.position + InstancedMonoBehaviour<ComicInputHandler>.Instance.CameraOffset * horOffset * Vector3.right);
        Gizmos.DrawLine(transform.position, transform.position + InstancedMonoBehaviour<ComicInputHandler>.Instance.CameraOffset * horOffset * Vector3.left);
    }

    /// <summary>
    /// Creates a sibling object at the parent's origin, named after this waypoint, holding a
    /// ComicPanelEventCollection that points back at this waypoint.
    /// </summary>
    [ContextMenu("Create Event Base")]
    void RenameAndSetWaypoint()
    {
        ComicWaypoint previousWaypoint = transform.parent.GetComponentInChildren<ComicWaypoint>();
        GameObject go = new GameObject("Comic Event - " + name);
        go.transform.parent = transform.parent;
        go.transform.localPosition = Vector3.zero;

        ComicPanelEventCollection cpec = go.AddComponent<ComicPanelEventCollection>();
        cpec.Waypoint = this;
    }

    /// <summary>
    /// Clones this waypoint at the same position and parent, and links the clone as Next. The
    /// clone's name adds one to the number after the first underscore, so Waypoint_4 yields
    /// Waypoint_5. The name must have an integer after '_'.
    /// </summary>
    [ContextMenu("Create Next Waypoint")]
    void CreateNextWaypoint()
    {
        ComicWaypoint go = ((ComicWaypoint)Instantiate(this, this.transform.position, this.transform.rotation));
        go.name = "Waypoint_" + (int.Parse(name.Split('_')[1]) + 1);
        go.transform.parent = transform.parent;
        Next = go;
    }

    [ContextMenu("Set as start")]
    void SetAsStart()
    {
        GameObject.FindObjectOfType<ComicInputHandler>().CurrentWaypoint = this;
    }

    [ContextMenu("Fix Name")]
    void FixName()
    {
        transform.name = transform.parent.name;
    }

    /// <summary>
    /// Follows up to 10 Next links, stopping at null or at a waypoint already visited. It numbers
    /// each waypoint and its parent panel after this one; starting from Waypoint_3, the next two
    /// become Waypoint_4/Panel_4 and Waypoint_5/Panel_5.
    /// </summary>
    [ContextMenu("Fix Names Forward")]
    void FixNamesForward()
    {
        List<ComicWaypoint> comicWaypoints = new List<ComicWaypoint>();
        int objectsFixedSoFar = Convert.ToInt32(name.Split('_')[1]);
        ComicWaypoint wp = Next;
        for (int i = 0; i < 10; i++)
        {
            if (wp == null)
            {
                break;
            }
            if (comicWaypoints.Contains(wp))
            {
                break;
            }
            objectsFixedSoFar++;
            comicWaypoints.Add(wp);
            Debug.Log(objectsFixedSoFar);
            wp.name = "Waypoint_" + objectsFixedSoFar;
            wp.transform.parent.name = "Panel_" + objectsFixedSoFar;
            wp = wp.Next;
        }
    }

}
