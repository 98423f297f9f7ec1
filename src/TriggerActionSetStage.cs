/*
 * Writes NewStage to OnBase, or to the calling trigger when OnBase is unset, then calls Use.
 */
using UnityEngine;

public class TriggerActionSetStage : GenericTriggerAction {
	
	public TriggerBase OnBase;
	
	public int NewStage;
	
	public override void DoAction (TriggerBase b)
	{
		if(OnBase == null)
			b.NewStage = NewStage;
		else
			OnBase.NewStage = NewStage;
		
		b.Use();
	}
}
