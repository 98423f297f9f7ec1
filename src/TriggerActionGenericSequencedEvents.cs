/*
 * Forwards the configured action to a GenericSequencedEvents component, falling back in Start to
 * the one on this GameObject when none is assigned.
 */
using UnityEngine;

public class TriggerActionGenericSequencedEvents : GenericTriggerAction {

	public GenericSequencedEvents.Action action;
	public GenericSequencedEvents genericSequencedEvents;

	public void Start(){
		if(genericSequencedEvents == null){
			genericSequencedEvents = GetComponent<GenericSequencedEvents>();
		}
	}

	public override void DoAction(TriggerBase b){
		genericSequencedEvents.action(action);
	}
}
