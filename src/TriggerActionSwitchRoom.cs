/*
 * Calls SetState(false) on To and SetState(true) on From. This happens at once, or after Delay
 * seconds through LAHelpers.ExecuteIn when Delay is positive.
 */
using UnityEngine;

public class TriggerActionSwitchRoom : GenericTriggerAction {
	public float Delay;
	public ExplorationCameraForceAspect From;
	public ExplorationCameraForceAspect To;

	public override void DoAction (TriggerBase b)
	{
		if(Delay > 0.0f)
		{
            LAHelpers.ExecuteIn(Delay, delegate {
			To.SetState(false);	
			From.SetState(true);
			});
		}
		else 
		{
			To.SetState(false);	
			From.SetState(true);
		}
	}
}
