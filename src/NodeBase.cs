/*
 * Base class for nodes. In edit mode, OnEnable gives a node a new random ID when another Node in
 * the scene shares its uniqueID, and snaps the node to the parent's origin. Reset assigns a fresh
 * ID, and OnValidate copies a non-empty name field onto the GameObject. TransformExtensions lists
 * a transform's direct children in sibling order.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

[ExecuteInEditMode]
public abstract class Node : MonoBehaviour
{
    public string name;
    public int uniqueID;
    public int playbackID;
    private Guid guid;

    public virtual void OnValidate()
    {
        if (name == string.Empty) return;

        if (name != string.Empty)
            gameObject.name = name;
    }

    public virtual void OnEnable()
    {
        if (!Application.isPlaying)
        {
            List<Node> children = FindObjectsOfType<Node>().ToList();
            children.Remove(this);

            // The match is a Unity object, and its implicit bool conversion is true when it exists
            // and has not been destroyed.
            if (children.FirstOrDefault(n => n.uniqueID == this.uniqueID))
                CreateUniqueID();

            transform.localPosition = Vector3.zero;
        }
    }

    public virtual void Reset()
    {
        CreateUniqueID();
    }

    private void CreateUniqueID()
    {
        byte[] data = Guid.NewGuid().ToByteArray();
        // The ID comes from the first four bytes of a new GUID, so different nodes can still draw
        // the same ID.
        uniqueID = BitConverter.ToInt32(data, 0);
    }
}

public static class TransformExtensions
{
    public static List<Transform> GetChildren(this Transform transform)
    {
        List<Transform> transforms = new List<Transform>();

        for (int n = transform.childCount, i = 0; i < n; i++)
        {
            Transform child = transform.GetChild(i);

            if (child.IsChildOf(transform)) transforms.Add(child);
        }

        return transforms;
    }
}
