using UnityEngine;
using System;

public class GCMemoryTest : MonoBehaviour
{
    public GameObject objectLoad;
    public GameObject objectInstance;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

        //Load the asset
        if (Input.GetKeyDown(KeyCode.L))
        {
            print("asset loaded");
            objectLoad = Resources.Load("Prefabs/Rooms/CHAPTER 4/Ch4NightRoom_01") as GameObject;
           
        }

        //Unload
        if (Input.GetKeyDown(KeyCode.U))
        {
            print("asset unloaded");
            // The reference is cleared first so that UnloadUnusedAssets can treat the prefab as
            // unused.
            objectLoad = null;
            Resources.UnloadUnusedAssets();
            GC.Collect();
        }

        //Instantiate object
        if (Input.GetKeyDown(KeyCode.I))
        {
            print("object instantiated");
            objectInstance = Instantiate(objectLoad, Vector3.zero, Quaternion.identity) as GameObject;
        }

        //Destroy it
        if (Input.GetKeyDown(KeyCode.D))
        {
            print("object destroyed");
            Destroy(objectInstance);
        }
    }
}
