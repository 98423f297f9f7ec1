using UnityEngine;

public class ChallengeLocation : MonoBehaviour
{
    //Stores the location of an adventure challenge, e.g. the tomato garden, and provides
    //methods to enable/disable that challenge's location during gameplay
    public GameObject LocationPrefab;
    public Transform LocationPosition;    //Defaults to the entity's position if no transform is specified,
    //but can be set if the goal's object needs to be positioned somewhere other than its prefab position
    private GameObject locationObj;

    public void InstantiateLocation()
    {
        if(LocationPrefab == null) { return; }

        locationObj = Instantiate(LocationPrefab) as GameObject;
        // Parenting first and zeroing the local position puts the instance on this entity by
        // default.
        locationObj.transform.parent = transform;
        locationObj.transform.localPosition = Vector3.zero;
        if(LocationPosition != null)
        {
            // World position and rotation override the default, but the instance stays parented
            // here.
            locationObj.transform.position = LocationPosition.position;
            locationObj.transform.rotation = LocationPosition.rotation;
        }
    }

    public void DestroyLocation()
    {
        if(locationObj != null)
        {
            Destroy(locationObj);
            // Clearing the reference makes a second DestroyLocation call do nothing.
            locationObj = null;
        }
    }
}
