/*
 * Marks its target as raged for two turns and clears that flag on removal.
 */
using UnityEngine;

public class RageBuff : BaseBuff
{
	
	public RageBuff () { }
	
	public override string IconName {
		get { return "icon_buff_raged"; }
	}

	public override int Duration {
		get { return 2; }
	}
	
	protected override void Removed ()
	{
		this.AppliedTo.IsRaged = false;
	}
}
