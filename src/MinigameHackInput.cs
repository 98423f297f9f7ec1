/*
 * Triggered action that makes this transform the hack minigame's target, then uses the trigger.
 */
using UnityEngine;

public class MinigameHackInput : GenericTriggerAction 
{
    public override void DoAction(TriggerBase b)
    {
        InstancedMonoBehaviour<MinigameHackManager>.Instance.SetTarget(transform);
        
        b.Use();
    }
}
