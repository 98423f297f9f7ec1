using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This script allows us to set up a trigger for auto switch between a list's activity...
/// </summary>
public class TriggerActionSetGameObjectListState : GenericTriggerAction
{
	public List<GameObject> Objects;				// Ref to our game objects we want to display
	public bool Enabled;							// Display?
	
    /// <summary>
    /// Sets the enabled state for the game objects
    /// </summary>
    /// <param name="b"></param>
	public override void DoAction(TriggerBase b)
	{
		//Go through all the objects...
		foreach (GameObject obj in Objects)
		{
			// Destroyed or missing entries are skipped.
			if (obj)
			{
				//check if enabling or disabling, based off the bool...
				obj.SetActive(Enabled);
			}
		}
		b.Use();
	}
}
