/*
 * Keeps four parallel lists that line up by index. Entry i in each list describes the same object.
 * The add, insert and clear methods change all four lists together, so the lists stay the same
 * length.
 */
using System.Collections.Generic;
using UnityEngine;

public class MatPackManager : MonoBehaviour
{
    public List<string> objectIDs = new List<string>();
    public List<GameObject> prefabs = new List<GameObject>();
    public List<Material> materials = new List<Material>();
    public List<string> transformPaths = new List<string>();

    public void addToDic(string objectID, Material material, string transformPath, GameObject prefab)
    {
        objectIDs.Add(objectID);
        prefabs.Add(prefab);
        materials.Add(material);
        transformPaths.Add(transformPath);
    }

    public void insertToDic(string objectID, Material material, string transformPath, int index)
    {
        // The index must be between 0 and Count. Otherwise this first Insert throws before any
        // list has changed.
        objectIDs.Insert(index, objectID);
        // Inserted entries always get a null prefab.
        prefabs.Insert(index, null);
        materials.Insert(index, material);
        transformPaths.Insert(index, transformPath);
    }

    public void clearDic()
    {
        objectIDs.Clear();
        prefabs.Clear();
        materials.Clear();
        transformPaths.Clear();
    }
}
