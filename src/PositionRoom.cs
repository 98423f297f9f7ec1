using UnityEngine;

public class PositionRoom : MonoBehaviour
{
    // the resting position of `this`. 
    public Vector3 localPositionOffset = new Vector3(-1000, -1000, -1000);

    void Awake()
    {
        // Set as the world position in Awake, before any Start runs.
        transform.position = localPositionOffset;
    }
}
