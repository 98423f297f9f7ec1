/*
 * Buries a shark spider, multiplying its defense by 3 and its speed by 4. On removal it digs the
 * spider out and divides both stats back down.
 */
using UnityEngine;
using SolnoVik.V3.Gameplay.CombatChallenge.EntityImplementations;

public class SharkSpiderBuff : BaseBuff
{	
	public SharkSpiderBuff () {}
	
	public override int Duration {
		// Each read returns a fresh random value from 2 to 4, because the integer Random.Range
		// excludes its upper bound.
		get { return Random.Range(2,5); }
	}

	public override string Name {
		get { return "Buried"; }
	}

	public override string IconName {
		get { return "icon_buff_burrow"; }
	}

	public override void Applied (UpdatedCombatChallengeEntity to, UpdatedCombatChallengeEntity by) {
		base.Applied (to, by);
				
		UpdatedCombatChallengeEntity_SharkSpider sharkSpider = (UpdatedCombatChallengeEntity_SharkSpider) AppliedTo;
		if (sharkSpider)
		{
			sharkSpider.SwitchState (SharkSpiderState.BURIED);
			to.EntityStats.Defense *= 3;	
			to.EntityStats.Speed *= 4;
		}
		
	}
	
	protected override void Removed ()
	{
		UpdatedCombatChallengeEntity_SharkSpider sharkSpider = (UpdatedCombatChallengeEntity_SharkSpider) AppliedTo;
		if (sharkSpider)
		{
			sharkSpider.SwitchState (SharkSpiderState.NORMAL);
			// Integer division undoes the multiplication, so Defense 7 becomes 21 while buried and
			// 7 again here.
			sharkSpider.EntityStats.Defense /= 3;
			sharkSpider.EntityStats.Speed /= 4;
		}
	}	
}
