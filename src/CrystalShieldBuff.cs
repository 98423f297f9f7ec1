/*
 * Gives the Nate entity +20 defense, -5 speed and the defending state for three turns. Removed
 * reverses these, switches back to the basic weapon and returns to idle.
 */
using UnityEngine;

public class CrystalShieldBuff : BaseBuff
{
	public override int Duration
	{
		get
		{
			return 3;
		}
	}

	public override string Name
	{
		get
		{
			return "Wearing The Crystal Shield";
		}
	}

	public override string IconName
	{
		get
		{
			return "icon_buff_crystal_shield";
		}
	}
	public override void Applied(UpdatedCombatChallengeEntity to, UpdatedCombatChallengeEntity by)
	{
		base.Applied(to, by);
		var nate = (UpdatedCombatChallengeEntity_Nate)to;

		if ((bool)nate)
		{
			nate.EntityStats.BonusDefense += 20;
			nate.EntityStats.BonusSpeed -= 5;
			// IsDefending is cleared again in Removed.
			nate.IsDefending = true;
		}
	}

	protected override void Removed()
	{
		UpdatedCombatChallengeEntity_Nate nate = (UpdatedCombatChallengeEntity_Nate)AppliedTo;

		if ((bool)nate)
		{
			nate.EntityStats.BonusDefense -= 20;
			nate.EntityStats.BonusSpeed += 5;
			nate.IsDefending = false;
			nate.SwitchWeapon(NateWeaponState.BASIC);
			nate.PlayIdleAnimation();
		}
	}
}
