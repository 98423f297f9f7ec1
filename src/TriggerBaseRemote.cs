/*
 * Always passes Trigger on to Remote and skips its own Enabled flag, lock and actions.
 */
using UnityEngine;

public class TriggerBaseRemote : TriggerBase {

	public TriggerBase Remote;
	public override void Trigger ()
	{
		Remote.Trigger();
	}
}
