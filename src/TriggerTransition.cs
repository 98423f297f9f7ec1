/*
 * Gives trans this object's TriggerBase as its previous transition. It sets trans active to match
 * this component's enabled flag, then calls Use.
 */
using UnityEngine;

public class TriggerTransition : GenericTriggerAction
{
	public TransitionEvent trans;
	
	public override void DoAction(TriggerBase b)
	{
		
		if(trans)
		{
			trans.previousTransition = GetComponent<TriggerBase>();
			trans.gameObject.SetActive(enabled);
		}
		b.Use ();
	}
}
