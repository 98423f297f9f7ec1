/*
 * Sets the lock state of Trigger to Unlock, so a value of false locks it again. It then calls Use
 * on the calling trigger.
 */
using UnityEngine;

public class TriggerActionUnlockTrigger : GenericTriggerAction {
	
	public TriggerBase Trigger;
	
	public bool Unlock = true;
	
	public override void DoAction (TriggerBase b)
	{
		Debug.Log("huba: " + Trigger);
		Trigger.Lock.Unlocked = Unlock;
		
		b.Use();
	}
}
