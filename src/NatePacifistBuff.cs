/*
 * Raises a Nate entity's max health and endurance by multipliers for a set number of turns and
 * refills both. On removal it takes the increases back and turns Nate back to basic form.
 */
using UnityEngine;

public class NatePacifistBuff : BaseBuff
{
	private int healthLimitIncrement = 0;
	private int enduranceLimitIncrement = 0;
	private int turnsCount = 3;
	
	public NatePacifistBuff () {}
	
	public override int Duration {
		get { return this.turnsCount; }
	}
	
	public void ApplyPacifist (int turnsCount, float healthMultiplier, float enduranceMultiplier) {
		this.turnsCount = turnsCount;
		// Increments are stored as differences, so Removed subtracts exactly them. MaxHealth 100
		// with a multiplier of 1.5 gives 150 − 100 = 50.
		this.healthLimitIncrement = (int) (AppliedTo.MaxHealth * healthMultiplier) - AppliedTo.MaxHealth;
		this.AppliedTo.MaxHealth += this.healthLimitIncrement;
		this.AppliedTo.HealthInPercent = 1f;
		
		this.enduranceLimitIncrement = (int) (AppliedTo.EntityStats.Endurance * enduranceMultiplier) - AppliedTo.EntityStats.Endurance;
		this.AppliedTo.EntityStats.Endurance += this.enduranceLimitIncrement;
		this.AppliedTo.EntityStats.CurrentEndurance = AppliedTo.EntityStats.Endurance;
	}
	
	protected override void Removed ()
	{
		this.AppliedTo.MaxHealth -= healthLimitIncrement;
		
		this.AppliedTo.EntityStats.Endurance -= this.enduranceLimitIncrement;
		// Current endurance is clamped into the lowered limit so it cannot stay above the restored
		// maximum.
		AppliedTo.EntityStats.CurrentEndurance = Mathf.Clamp(AppliedTo.EntityStats.CurrentEndurance, 0, AppliedTo.EntityStats.Endurance);
		(this.AppliedTo as UpdatedCombatChallengeEntity_Nate).TransformNate(NateTransformationState.BASIC);
		base.Removed ();
	}
}
