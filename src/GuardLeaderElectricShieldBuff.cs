/*
 * An electric shield for the guard leader. Incoming damage passes unchanged, melee attackers take
 * half the owner's BaseDamage after 0.6 seconds, and removal hides the shield object.
 */
using System.Collections;
using System.Collections.Generic;
using Prilatix.SoundClip;
using UnityEngine;

public class GuardLeaderElectricShieldBuff : BaseBuff
{
	/// <summary>
	/// Duration is fixed at -1, and any value assigned to it is ignored.
	/// </summary>
	public override int Duration {
		get { return -1; }
		set {}
	}
	
	public override int OwnerAttacked (UpdatedCombatChallengeEntity attackedBy, int amount, DamageType damageType, bool isRangeAttack, bool isUnblockable = false)
	{
		return amount;
	}
	
	//Buffers received from both Ranged and Melee attacks--ignoring ranged.
	public override IEnumerator OwnerAttackedReaction (UpdatedCombatChallengeEntity attackedBy, int amount, DamageType damageType, bool isRangeAttack)
	{
		if (!isRangeAttack)
		{			
			yield return new WaitForSeconds(.6f);
			
			// Rounded with Mathf.RoundToInt, so a BaseDamage of 14 shocks for 7.
			int damage = Mathf.RoundToInt(AppliedTo.EntityStats.BaseDamage * .5f);
			attackedBy.TakeDamage (damage);
			InstancedMonoBehaviour<DamageTextHandler>.Instance.DisplayText (attackedBy, damage.ToString(), Color.yellow, 1f);
			attackedBy.PlayDamageTakenAnimation(damage);	
		}
		yield return null;
	}
	
	protected override void Removed ()
	{
		UpdatedCombatChallengeEntity_GuardLeader guardLeader = (UpdatedCombatChallengeEntity_GuardLeader) this.AppliedTo;
		// The shield is the owner's child object named ElectricShield. It is deactivated only when
		// the owner is a guard leader and the child was found.
		GameObject obstacle = AppliedTo.transform.Find("ElectricShield").gameObject;
		if (guardLeader && obstacle != null)
		{
			obstacle.SetActive(false);
		}
	}
}
