/*
 * Passes Trigger on to LinkedTo when it is set. Otherwise it behaves as a plain TriggerBase.
 */
using UnityEngine;

public class TriggerBaseLink : TriggerBase
{
	public TriggerBase LinkedTo;
	public override void Trigger ()
	{
		if(LinkedTo != null)
		{
			LinkedTo.Trigger();
		}
		else
		{
			base.Trigger ();
		}
	}

}
