/*
 * A one-turn barrier that absorbs every attack on its owner and drains the attacker's endurance
 * instead. On removal its visual effect is hidden and destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NateCrystalBarrierBuff : BaseBuff
{
	private int duration = 1;
	
	/// <summary>
	/// Set from outside. When it is null, the removal reaction skips the visual.
	/// </summary>
	public CrystalBarrierEffect barrierEffect;
	
	public NateCrystalBarrierBuff () {}
	
	
	
	public override int Duration {
		get { return this.duration; }
		set { this.duration = value; }
	}
	
	public override IEnumerator RemovedReaction ()
	{
		if (barrierEffect != null) {
			Debug.Log ("----- Should Have Removed Crystal Barrier ---- ");
			// Hide is awaited before DestroyBarrier, so the effect finishes hiding before it is
			// destroyed.
			yield return StartCoroutine(barrierEffect.Hide());	
			barrierEffect.DestroyBarrier();
		}		
		yield return null;
	}
	
	public override int OwnerAttacked (UpdatedCombatChallengeEntity attackedBy, int amount, DamageType damageType, bool isRangeAttack, bool isUnblockable = false)
	{
		attackedBy.PlayBeingStunnedAnimation();
		// Each hit costs the attacker 3 endurance.
		int enduranceDamage = 3;
		
		attackedBy.LoseEndurancePoint (enduranceDamage);
		
		// Once endurance reaches zero or below, the attacker gets a stun of 2 credited to the
		// barrier's owner. Otherwise the endurance loss is shown.
		if(attackedBy.EntityStats.CurrentEndurance <= 0)
		{
			InstancedMonoBehaviour<DamageTextHandler>.Instance.DisplayText(attackedBy, LocalizationData.GetData("Stunned")+" ("+2+")", Color.green, 1f);
			attackedBy.UpdateStun(2, AppliedTo);
		}
		else
		{
			InstancedMonoBehaviour<DamageTextHandler>.Instance.DisplayText (attackedBy, "Endurance -" + enduranceDamage, Color.green, 1f);
		}
		// Returning 0 cancels all of the attack's damage.
		return 0;
		
	}			
}
