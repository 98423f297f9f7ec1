/*
 * Holds a list of switch states and sets the current state ID back to the default on every enable.
 */
using System.Collections.Generic;
using UnityEngine;

public class SwitchGroup : Node 
{
	[HideInInspector] public int defaultSwitchStateID;
	[HideInInspector] public string defaultSwitchStateName;
	[SerializeField, HideInInspector] public List<SwitchState> switchStates;
	public int currentSwitchStateID;

	public override void OnEnable()
	{
		base.OnEnable();
		currentSwitchStateID = defaultSwitchStateID;
	}
}
