using UnityEngine;

/// <summary>
/// This script allows us to set up a trigger for auto display on a gameObject...
/// </summary>
public class TriggerActionSetGameObjectState : GenericTriggerAction
{
	public GameObject Object;						// Ref to our game object we want to display
	public bool Enabled;							// Display?
	
    /// <summary>
    /// Sets the enabled state for the game object.
    /// </summary>
    /// <param name="b"></param>
	public override void DoAction(TriggerBase b)
	{
		// An unassigned object is skipped, but the trigger is still consumed.
		if (Object)
		{
            Object.SetActive(Enabled);
		}
		b.Use();
	}
}
