/*
 * Silences a target, sets its damage reduction percentage and drains its endurance. Removal resets
 * the reduction to zero.
 */
using UnityEngine;

public class DisarmBuff : BaseBuff
{
	private float reduceDamagePercentage;
	private int duration = 1;
	private int silenceCount = 1;
	public DisarmBuff () {}
	
	public override int Duration {
		get { return this.duration; }
	}
	
	/// <summary>
	/// Must run after the buff is attached, because it reads AppliedTo. It sets the duration and
	/// overwrites DamageReductionPercentage rather than adding to it.
	/// </summary>
	public void ApplyDisarm (int turnsCount, float reduceDamagePercentage, int enduranceDamage) {
		this.duration = turnsCount;
		AppliedTo.ActivateSilence(silenceCount);
		this.reduceDamagePercentage = reduceDamagePercentage;
		AppliedTo.EntityStats.DamageReductionPercentage = reduceDamagePercentage;
		InstancedMonoBehaviour<DamageTextHandler>.Instance.DisplayText (AppliedTo, "Endurance -"+enduranceDamage, Color.green, 1f);
		AppliedTo.LoseEndurancePoint(enduranceDamage);
	}
	
	protected override void Removed () {
		AppliedTo.EntityStats.DamageReductionPercentage = 0;
		base.Removed ();
	}
}
