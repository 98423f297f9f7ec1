/*
 * Lowers a target's speed for four turns and gives it back on removal.
 */
using UnityEngine;

public class DazeBuff : BaseBuff
{
	private int dazePotency;
	public DazeBuff () {}
	
	public override string IconName {
		get { return "icon_buff_dazed"; }
	}

	public override string Name {
		get { return "Daze"; }
	}
	
	public override int Duration {
		get { return 4; }
	}
	
	public override void Applied (UpdatedCombatChallengeEntity to, UpdatedCombatChallengeEntity by, float potency)
	{
		// Negative potency is clamped to zero and cut to an integer. That value is shown,
		// subtracted from BonusSpeed, and added back by Removed, so a potency of 3.7 costs 3
		// speed.
		this.dazePotency = (int) Mathf.Max (potency, 0);
		base.Applied (to, by, potency);
		to.ActivateDaze((int) potency, this.Duration);
		InstancedMonoBehaviour<DamageTextHandler>.Instance.DisplayText (to, "Speed Down "+this.dazePotency.ToString(), Color.red, 1f);
		to.EntityStats.BonusSpeed -= dazePotency;
	}
	
	protected override void Removed ()
	{
		AppliedTo.DeactivateDaze();
		AppliedTo.EntityStats.BonusSpeed += dazePotency;
	}
	
	
}
