/*
 * Turns a Nate entity into its warrior form with a strength bonus for a set number of turns, then
 * restores both on removal.
 */
using UnityEngine;

public class NateWarriorBuff : BaseBuff
{
	private int strengthBonus = 0;
	private int turnsCount = 3;
	private float strengthMultiplier = 1.5f;
	
	public NateWarriorBuff () {}
	
	public override int Duration {
		get { return this.turnsCount; }
	}
	
	public void ApplyWarrior (int turnsCount, float strengthMultiplier) {
		this.turnsCount = turnsCount;
		this.strengthMultiplier = strengthMultiplier;
		
		UpdatedCombatChallengeEntity_Nate nate = this.AppliedTo as UpdatedCombatChallengeEntity_Nate;
		nate.TransformNate(NateTransformationState.WARRIOR);
		// The bonus is Strength times the multiplier, truncated, and kept so Removed can subtract
		// it. Strength 10 at 1.5 adds 15. The transform runs first, so the bonus is based on
		// Strength as it stands after the transform.
		this.strengthBonus = (int) (nate.EntityStats.Strength * strengthMultiplier);
		nate.EntityStats.BonusStrength += this.strengthBonus;
	}
	
	protected override void Removed ()
	{
		UpdatedCombatChallengeEntity_Nate nate = this.AppliedTo as UpdatedCombatChallengeEntity_Nate;
		nate.EntityStats.BonusStrength -= this.strengthBonus;
		nate.TransformNate(NateTransformationState.BASIC);
		base.Removed ();
	}
}
