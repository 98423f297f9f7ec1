using UnityEngine;
using System.Collections;

public class AdventureEntityPather : MonoBehaviour
{
    public bool PlayAtStart;            //Whether this should automatically walk to the specified point, or wait until some other action triggers it
    public Transform ToPoint;           //The position this should walk to
    public GameObject MovingEntity;     //The object to walk to the specified point
    public bool PlayAnimation;
    public Animation PlayAnimationOn;
    public string AnimationName;
    public string EndAnimation;
    public GameObject FinishedMessageTarget;
    public string FinishedMessage;
    public float Speed=2f;

    void Start()
    {
        if(PlayAtStart)
        {
            StartPathing();
        }
    }

    public void StartPathing()
    {
        StartCoroutine(DoPath());
    }

    IEnumerator DoPath()
    {
        // PlayAnimationOn must be set whenever PlayAnimation is true.
        if(PlayAnimation)
        {
            PlayAnimationOn.Play(AnimationName);
        }
        while(true)
        {
            // Distance is checked before each move, so an entity already within 0.1 units finishes
            // at once. Keep Speed*deltaTime under 0.2 so one step cannot jump across the stop
            // radius; Speed 2 at 60 fps moves about 0.033.
            if(Vector3.Distance(MovingEntity.transform.position, ToPoint.position) <= 0.1f)
            {
                break;
            }
            Vector3 dir = (ToPoint.position - MovingEntity.transform.position);
            dir.Normalize();
            MovingEntity.transform.position += dir * Speed*Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        if(PlayAnimation)
        {
            PlayAnimationOn.Play(EndAnimation);
        }
        if(FinishedMessageTarget != null)
        {
            // Sent without requiring a receiver, so a missing handler is silent.
            FinishedMessageTarget.SendMessage(FinishedMessage, SendMessageOptions.DontRequireReceiver);
        }
    }
}
