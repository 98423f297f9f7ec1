/*
 * An electric shield that never lowers incoming damage but shocks melee attackers back.
 */
using System.Collections;
using System.Collections.Generic;
using Prilatix.SoundClip;
using UnityEngine;

public class DemolitionMachineElectricShieldBuff : BaseBuff
{
	[SerializeField]
	private AudioClip _electricShockSound;
	
	/// <summary>
	/// Reports -1 turns left, whatever has elapsed.
	/// </summary>
	public override int DurationLeft {
		get { return -1; }
	}
	
	public override void Initialize ()
	{
        
	}
	
	//Buffers received from both Ranged and Melee attacks--ignoring ranged.
	public override IEnumerator OwnerAttackedReaction (UpdatedCombatChallengeEntity attackedBy, int amount, DamageType damageType, bool isRangeAttack)
	{
		if (!isRangeAttack)
		{			
			yield return new WaitForSeconds(.6f);
			
			// After a 0.6 second pause the attacker takes half of the owner's BaseDamage, rounded
			// with Mathf.RoundToInt. A BaseDamage of 14 deals 7.
			int damage = Mathf.RoundToInt(AppliedTo.EntityStats.BaseDamage * .5f);
			attackedBy.TakeDamage (damage);
			InstancedMonoBehaviour<DamageTextHandler>.Instance.DisplayText (attackedBy, damage.ToString(), Color.yellow, 1f);
			attackedBy.PlayDamageTakenAnimation(damage);	
		}
	}
	
	/// <summary>
	/// Damage passes through unchanged, because the shield acts only through the reaction.
	/// </summary>
	public override int OwnerAttacked (UpdatedCombatChallengeEntity attackedBy, int amount, DamageType damageType, bool isRangeAttack, bool isUnblockable = false)
	{
		return amount;
	}
}
