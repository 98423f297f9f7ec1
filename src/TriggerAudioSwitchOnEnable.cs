/*
 * Each time this is enabled, every non-null listed state becomes current in its parent switch
 * group.
 */
using UnityEngine;

public class TriggerAudioSwitchOnEnable : MonoBehaviour
{
	public SwitchState[] switchStates;
	
	void OnEnable()
	{
		foreach(SwitchState switchState in switchStates)
		{
			if(switchState == null)
				continue;
			
			switchState.GetComponentInParent<SwitchGroup>().currentSwitchStateID = switchState.uniqueID;
		}
	}
}
