/*
 * Raises its target's strength, intellect and speed by three quarters of their current values,
 * with that factor optionally scaled by a potency. Each Applied overload stores the rounded
 * bonuses in strMod, intMod and spdMod. Removed subtracts those stored amounts, so the stats drop
 * back by exactly what was added. ReApplied first takes off the old bonuses and then recomputes
 * them from the current stats, using the plain 0.75 factor without any potency.
 */
using UnityEngine;

public class NateCheerBuff : BaseBuff
{
	private int duration = 0;
	private int strMod = 0;
	private int intMod = 0;
	private int spdMod = 0;	
	
	public NateCheerBuff () {}
		
	public override string IconName {
		get { return "icon_buff_cheer"; }
	}
	
	public override int Duration {
		get { return 3; }
	}

	public override void Applied (UpdatedCombatChallengeEntity to, UpdatedCombatChallengeEntity by) {
		base.Applied (to, by);
		
		float cheerMod = 0.75f;
		// With Strength 10, 0.75 × 10 = 7.5 rounds to 8. The stored value is what Removed later
		// subtracts.
		strMod = Mathf.RoundToInt(cheerMod * AppliedTo.EntityStats.Strength);
		intMod = Mathf.RoundToInt(cheerMod * AppliedTo.EntityStats.Intellect);
		spdMod = Mathf.RoundToInt(cheerMod * AppliedTo.EntityStats.Speed);
		AppliedTo.EntityStats.BonusStrength += strMod;
		AppliedTo.EntityStats.BonusIntellect += intMod;	
		AppliedTo.EntityStats.BonusSpeed += spdMod;	
		Debug.Log("Cheer increased stats by PRCNT: "+cheerMod+" STR: "+strMod+" INT:"+intMod+" SPD:"+spdMod);
	}
	
    public override void Applied(UpdatedCombatChallengeEntity to, UpdatedCombatChallengeEntity by, float potency)
    {
        base.Applied(to, by, potency);

		// Potency scales the 0.75 factor. Potency 2 gives 1.5, so Speed 6 yields a bonus of 9.
		float cheerMod = 0.75f * potency;
		strMod = Mathf.RoundToInt(cheerMod * AppliedTo.EntityStats.Strength);
		intMod = Mathf.RoundToInt(cheerMod * AppliedTo.EntityStats.Intellect);
		spdMod = Mathf.RoundToInt(cheerMod * AppliedTo.EntityStats.Speed);
		AppliedTo.EntityStats.BonusStrength += strMod;
		AppliedTo.EntityStats.BonusIntellect += intMod;	
		AppliedTo.EntityStats.BonusSpeed += spdMod;	
		Debug.Log("Cheer increased stats by PRCNT: " + cheerMod + " STR: " + strMod + " INT:" + intMod + " SPD:" + spdMod);
    }

	protected override void Removed ()
	{
		base.Removed ();
		AppliedTo.EntityStats.BonusStrength -= strMod;
		AppliedTo.EntityStats.BonusIntellect -= intMod;	
		AppliedTo.EntityStats.BonusSpeed -= spdMod;	
	}
	
	public override void ReApplied()
	{
		// The old bonuses come off before the new ones are computed, so only one set of cheer
		// bonuses is on the stats at a time.
		AppliedTo.EntityStats.BonusStrength -= strMod;
		AppliedTo.EntityStats.BonusIntellect -= intMod;	
		AppliedTo.EntityStats.BonusSpeed -= spdMod;	
		float cheerMod = 0.75f;
		strMod = Mathf.RoundToInt(cheerMod * AppliedTo.EntityStats.Strength);
		intMod = Mathf.RoundToInt(cheerMod * AppliedTo.EntityStats.Intellect);
		spdMod = Mathf.RoundToInt(cheerMod * AppliedTo.EntityStats.Speed);
		AppliedTo.EntityStats.BonusStrength += strMod;
		AppliedTo.EntityStats.BonusIntellect += intMod;	
		AppliedTo.EntityStats.BonusSpeed += spdMod;	
		Debug.Log("Cheer increased stats by: STR: "+strMod+" INT:"+intMod+" SPD:"+spdMod);
	}	
}
