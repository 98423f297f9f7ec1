/*
 * Gives a riot guard a chance to strike back at melee attackers for a set number of turns.
 * OwnerAttacked leaves the damage unchanged. OwnerAttackedReaction rolls once to decide whether to
 * counter. On a counter it plays the counter animation, sounds and hit particles, waits a frame,
 * and then applies the damage.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Prilatix.SoundClip;
using UnityEngine;

public class RiotGuardCounterAttackBuff : BaseBuff
{
	private int duration = 3;
	private float chanceToAttack = 0.5f;
	
	public RiotGuardCounterAttackBuff () {}
	
	public override int Duration {
		get { return this.duration; }
		set { this.duration = value; }
	}
	
	public override string IconName {
		get { return "icon_buff_counter"; }
	}
	
	public float ChanceToAttack {
		get { return this.chanceToAttack; }
		set { this.chanceToAttack = value; }
	}
	
	/// <summary>
	/// The counter buff is dropped when its owner dies.
	/// </summary>
	public override bool RemoveOnDeath {
		get { return true; }
	}
	
	public override int OwnerAttacked (UpdatedCombatChallengeEntity attackedBy, int amount, DamageType damageType, bool isRangeAttack, bool isUnblockable = false)
	{
		return amount;
	}	
	
	public override IEnumerator OwnerAttackedReaction (UpdatedCombatChallengeEntity attackedBy, int amount, DamageType damageType, bool isRangeAttack)
	{
		// Counter damage is the owner's BaseDamage minus the attacker's DefenseReduction, floored
		// at 0. BaseDamage 12 against 5 deals 7, and against 20 deals 0.
		int damage = this.AppliedTo.EntityStats.BaseDamage;
		damage = Mathf.RoundToInt(damage - attackedBy.EntityStats.DefenseReduction);
		damage = Mathf.Clamp(damage, 0, int.MaxValue);
		// A dead owner never counters. The chance is rolled once and reused by both blocks, so the
		// animation and the damage always happen together.
		bool canAttack = this.AppliedTo.IsAlive && ExtRandom<float>.Chance(this.chanceToAttack);
		if (!isRangeAttack && canAttack && this.AppliedTo is IRiotGuardCounterAttackAbility)
		{
			IRiotGuardCounterAttackAbility riotGuard = this.AppliedTo as IRiotGuardCounterAttackAbility;
			yield return StartCoroutine(riotGuard.PlayCounterAttackAnimation());
		    SoundClip.TryPlaySoundClip(InstancedMonoBehaviour<AbilityData>.Instance.GenericGettingHitSound);
		    SoundClip.TryPlaySoundClip(AppliedTo.OnGettingHitSound);
            // The hit particles spawn at the attacker's center and are destroyed after 5 seconds.
            UnityEngine.Object.Destroy(UnityEngine.Object.Instantiate(
                                            InstancedMonoBehaviour<AbilityData>.Instance.HitParticlesHard,
                                            attackedBy.Center.transform.position,
                                            attackedBy.transform.rotation), 5);

		}
		yield return null;
		if (!isRangeAttack && canAttack && this.AppliedTo is IRiotGuardCounterAttackAbility)
		{
			attackedBy.TakeDamage(damage);
			attackedBy.PlayDamageTakenAnimation(damage);
			Color color = NGUIMath.HexToColor(0xffcc00ff);
			InstancedMonoBehaviour<DamageTextHandler>.Instance.DisplayText (attackedBy, " " + damage.ToString (), color, 1f);
		}
	}
}
