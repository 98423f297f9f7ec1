/*
 * Lowers a target's defense by a share of its current defense for three turns.
 */
using UnityEngine;

public class HitWeakspotBuff : BaseBuff
{
	private int value;
	public HitWeakspotBuff () { }
	
	public override string IconName {
		get { return "icon_buff_defense_normal_down"; }
	}

	public override int Duration {
		get { return 3; }
	}

	public override string Name {
		get { return "Weak spot found!"; }
	}

	public override void Applied (UpdatedCombatChallengeEntity to, UpdatedCombatChallengeEntity by, float potency) {
        base.Applied(to, by);
        Debug.Log("BEFORE WEAKSPOT: " + to.EntityStats.Defense);
        // The cut is Defense times potency, truncated, and stored so Removed restores exactly that
        // much. Defense 25 with potency 0.3 gives 7.5, which becomes 7.
        int modAmount = (int)((to.EntityStats.Defense) * potency);
        Debug.Log("After WEAKSPOT: " + (to.EntityStats.Defense - modAmount));
        value = modAmount;
        to.EntityStats.BonusDefense -= value;
	}

	protected override void Removed ()
	{
		AppliedTo.EntityStats.BonusDefense += value;
	}
}
