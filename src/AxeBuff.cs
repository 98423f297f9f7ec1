/*
 * Raises the Mya entity's strength by 70% of its base Strength and lowers its defense by 5 for
 * four turns. On removal it undoes both changes, switches back to the basic weapon and returns to
 * idle.
 */
using UnityEngine;

public class AxeBuff : BaseBuff
{
	public override int Duration
	{
		get
		{
			return 4;
		}
	}

	public override string Name
	{
		get
		{
			return "Wearing The Axe";
		}
	}

	public override string IconName
	{
		get
		{
			return "icon_buff_axe";
		}
	}

	private int strengthVal;

	public override void Applied(UpdatedCombatChallengeEntity to, UpdatedCombatChallengeEntity by)
	{
		base.Applied(to, by);
		UpdatedCombatChallengeEntity_Mya mya = (UpdatedCombatChallengeEntity_Mya)to;

		if ((bool)mya)
		{
			// The bonus is stored so that Removed takes back exactly what was added, even if
			// Strength changes meanwhile; e.g. Strength 20 gives 14. A reapply through ApplyBuff
			// does not call Applied again, so the bonus does not stack.
			strengthVal = Mathf.RoundToInt((float)mya.EntityStats.Strength * 0.7f);
			mya.EntityStats.BonusStrength += strengthVal;
			mya.EntityStats.BonusDefense -= 5;
		}
	}

	protected override void Removed()
	{
		UpdatedCombatChallengeEntity_Mya mya = (UpdatedCombatChallengeEntity_Mya)AppliedTo;

		if ((bool)mya)
		{
			mya.EntityStats.BonusStrength -= strengthVal;
			mya.EntityStats.BonusDefense += 5;
			mya.SwitchWeapon(MyaWeaponState.BASIC);
			mya.PlayIdleAnimation();
		}
	}
}
