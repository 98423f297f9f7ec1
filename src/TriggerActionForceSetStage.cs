/*
 * Forces the stage of OnBase, or of the firing trigger when OnBase is unset, setting NewStage
 * before Stage; the firing trigger is always used.
 */
using UnityEngine;

public class TriggerActionForceSetStage : GenericTriggerAction {

	public TriggerBase OnBase;
	public int NewStage = 0;

	public override void DoAction(TriggerBase b) {
		if(OnBase == null){
			b.NewStage = NewStage;
			b.Stage = NewStage;
		}else{
			OnBase.NewStage = NewStage;
			OnBase.Stage = OnBase.NewStage;
		}


        b.Use();
    }
}
