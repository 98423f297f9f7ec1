/*
 * Each frame, anchors the damage text to its target's centre through ChallengeGUI and runs
 * UpdateAction. It destroys itself once the target is gone or its challenge is completed.
 */
using UnityEngine;

public class PermanentDebugDamageText : MonoBehaviour 
{
    public System.Action<PermanentDebugDamageText> UpdateAction;

    public UpdatedCombatChallengeEntity Target;
    // Update is called once per frame
    void Update() 
    {
        if (Target == null || Target.Challenge.HasBeenCompleted)
        {
            Destroy(this.gameObject);
            // Destroy takes effect later, so return stops the anchor code from using a missing
            // target.
            return;
        }
        GetComponent<DamageText>().Anchor.relativeOffset = InstancedMonoBehaviour<ChallengeGUI>.Instance.GetCenterAnchorPosition(Target.Center.transform);
        UpdateAction.Invoke(this);
    }
}
