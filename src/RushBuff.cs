/*
 * Raises a target's speed for four turns and takes it back on removal.
 */
using UnityEngine;

public class RushBuff : BaseBuff
{
	private int rushPotency;
	public RushBuff () { }
	
	public override string IconName {
		get { return "icon_buff_rushed"; }
	}

	public override string Name {
		get { return "Rush"; }
	}

	public override int Duration {
		get { return 4; }
	}

    public override void Applied(UpdatedCombatChallengeEntity to, UpdatedCombatChallengeEntity by, float potency)
    {
		// Potency below 1 is raised to 1 and then cut to an integer. That value is shown, added to
		// BonusSpeed and subtracted again in Removed, so a potency of 2.6 adds 2.
		rushPotency = (int) Mathf.Max (potency, 1f);
		base.Applied (to, by, potency);
		to.ActivateRush((int) potency, this.Duration);
		InstancedMonoBehaviour<DamageTextHandler>.Instance.DisplayText (to, "Speed Bonus "+this.rushPotency.ToString(), Color.green, 1f);
		to.EntityStats.BonusSpeed += rushPotency;
	}
	
	protected override void Removed ()
	{
		AppliedTo.DeactivateRush();
		AppliedTo.EntityStats.BonusSpeed -= rushPotency;
	}
}
