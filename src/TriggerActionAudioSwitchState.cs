/*
 * When triggered, this makes each listed switch state current in its parent switch group, skipping
 * null entries. A later entry in the same group overrides an earlier one.
 */
using UnityEngine;

public class TriggerActionAudioSwitchState : GenericTriggerAction 
{
    public SwitchState[] switchStates;

    public override void DoAction(TriggerBase b)
    {
        foreach (SwitchState switchState in switchStates)
        {
            if (switchState == null)
                continue;

            switchState.GetComponentInParent<SwitchGroup>().currentSwitchStateID = switchState.uniqueID;
        }
    }
}
