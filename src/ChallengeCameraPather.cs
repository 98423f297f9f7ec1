/*
 * Moves the transform to fixed points, or follows an entity every frame at a fixed offset and
 * rotation. MoveToPoint clears the follow target so that Update does not overwrite a fixed
 * placement.
 */
using UnityEngine;

public class ChallengeCameraPather : MonoBehaviour {

    private UpdatedCombatChallengeEntity nate = null;
    private Vector3 offset;
    private Quaternion rot;

    public Transform nateFightPos;
    public Transform tlobFightPos;
    public void MoveToPoint(Transform point)
    {
        nate = null;
        this.transform.position = point.position;
        this.transform.rotation = point.rotation;
    }
    public void MoveToPoint(Vector3 point,Quaternion r)
    {
        nate = null;
        this.transform.position = point;
        this.transform.rotation = r;
    }

    public void FollowTarget(UpdatedCombatChallengeEntity nate,Vector3 offset,Quaternion rot)
    {
        this.rot = rot;
        this.offset = offset;
        this.nate = nate;
    }

    void Update()
    {
        if (nate != null)
        {
            // The offset is added in world space, so the camera does not turn with the target and
            // keeps the rotation passed in.
            this.transform.position = nate.transform.position + offset;
            this.transform.rotation = rot;
        }
    }
}
