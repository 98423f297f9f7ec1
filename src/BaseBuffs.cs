/*
 * Defines combat buffs built on BaseBuff. Each one reports a duration, name and icon, changes the
 * target's stats or combat behavior when applied, and undoes those changes when removed. Stat
 * bonuses are constants or values kept in fields, so Removed can subtract the same amount that
 * Applied added. Some buffs also hook combat events: the owner being attacked, moving to attack
 * and returning, or reaching the end of its turn. They run coroutines for animations before the
 * buff goes away. The taunt rewrites the attack probabilities of every entity in the challenge and
 * puts the saved values back on removal.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

#region Nate

public class ShieldBuff : BaseBuff
{
	public override int Duration
	{
		get { return 4; }
	}

	public override string Name
	{
		get { return "Wearing The Crystal Shield"; }
	}

	public override string IconName
	{
		get { return "icon_buff_light_shield"; }
	}

	/// <summary>
	/// For a Nate target, raises defense by 10, lowers speed by 5 and marks the target as
	/// defending. Removed reverses the same two constants.
	/// </summary>
	public override void Applied(UpdatedCombatChallengeEntity to, UpdatedCombatChallengeEntity by)
	{
		base.Applied(to, by);
		UpdatedCombatChallengeEntity_Nate nate = (UpdatedCombatChallengeEntity_Nate)AppliedTo;
		if (nate)
		{
			to.EntityStats.BonusDefense += 10;
			to.EntityStats.BonusSpeed -= 5;
			to.IsDefending = true;
		}
	}

	/// <summary>
	/// Reverses the +10 defense and -5 speed from Applied, returns Nate to the BASIC weapon and
	/// blends back to the idle animation.
	/// </summary>
	protected override void Removed()
	{
		UpdatedCombatChallengeEntity_Nate nate = (UpdatedCombatChallengeEntity_Nate)AppliedTo;
		if (nate)
		{
			nate.SwitchWeapon(NateWeaponState.BASIC);
			nate.EntityStats.BonusDefense -= 10;
			nate.EntityStats.BonusSpeed += 5;
			AppliedTo.PlayIdleAnimation(true, false, 0.1f, false, PlayMode.StopSameLayer, QueueMode.CompleteOthers);
		}
	}
}

public class SmokeBombAttackBuff : BaseBuff
{
	private const int EnduranceDamage = 1;
	private float speedDamagePercentage;
	private int speedReduction;

	public override int Duration
	{
		get { return 4; }
	}

	public override string Name
	{
		get { return "Dazed"; }
	}

	public override string IconName
	{
		get { return "icon_buff_dazed"; }
	}

	/// <summary>
	/// Costs the target one endurance point at once, shown as floating text, and slows it by a
	/// share of its speed. Removed gives back only the speed, not the endurance point.
	/// </summary>
	public override void Applied(UpdatedCombatChallengeEntity to, UpdatedCombatChallengeEntity by, float potency)
	{
		base.Applied(to, by, potency);
		InstancedMonoBehaviour<DamageTextHandler>.Instance.DisplayText(AppliedTo, "Endurance -" + EnduranceDamage, Color.green, 1);
		AppliedTo.LoseEndurancePoint(EnduranceDamage, true);
		// The potency is the share of the target's speed that is taken away.
		speedDamagePercentage = potency;
		// The value is truncated and stored. For example, Speed 20 with potency 0.25 gives 5, and
		// Removed adds back exactly that 5 even if Speed changes in the meantime.
		speedReduction = (int)(AppliedTo.EntityStats.Speed * speedDamagePercentage);
		AppliedTo.EntityStats.BonusSpeed -= speedReduction;
	}

	protected override void Removed()
	{
		AppliedTo.EntityStats.BonusSpeed += speedReduction;
	}
}

//sword version of the ShieldBuff
//nate's become wearing the sword form
public class SwordBuff : BaseBuff
{
	private int duration;
	private int strengthBonus = 0;

	/// <summary>
	/// Unlike the other buffs here, Duration can be set. OwnerEndOfTurn treats a value of -1 as
	/// never expiring.
	/// </summary>
	public override int Duration
	{
		get { return duration; }
		set { duration = value; }
	}

	public override string IconName
	{
		get { return "icon_buff_light_sword"; }
	}

	public override string Name
	{
		get { return "Wearing The Crystal Sword"; }
	}

	public override void Applied(UpdatedCombatChallengeEntity to, UpdatedCombatChallengeEntity by)
	{
		base.Applied(to, by);
		UpdatedCombatChallengeEntity_Nate nate = (UpdatedCombatChallengeEntity_Nate)to;
		if (nate)
		{
			// Adds 70% of base Strength, truncated; with Strength 13 the bonus is (int)9.1 = 9. The
			// amount added is kept so Removed takes off exactly the same amount.
			strengthBonus = (int)(0.7f * nate.EntityStats.Strength);
			nate.EntityStats.BonusStrength += strengthBonus;
			// The speed penalty and the LIGHT damage type are constants that Removed undoes.
			nate.EntityStats.BonusSpeed -= 5;
            AppliedTo.BaseAttackDamageType = DamageType.LIGHT;
        }
	}

	/// <summary>
	/// Undoes the strength, speed and damage-type changes and returns to the BASIC weapon, but only
	/// when Nate is not in the WARRIOR transformation state. In that state the bonuses stay in
	/// place. The idle animation is skipped if the entity has died.
	/// </summary>
	protected override void Removed()
	{
		UpdatedCombatChallengeEntity_Nate nate = (UpdatedCombatChallengeEntity_Nate)AppliedTo;
		if (nate && nate.TranformationState != NateTransformationState.WARRIOR)
		{
			nate.EntityStats.BonusStrength -= strengthBonus;
			nate.EntityStats.BonusSpeed += 5;
            AppliedTo.BaseAttackDamageType = DamageType.NORMAL;
            nate.SwitchWeapon(NateWeaponState.BASIC);

			if (AppliedTo.IsAlive)
			{
				nate.PlayIdleAnimation(true, false, 0.1f, false, PlayMode.StopSameLayer, QueueMode.CompleteOthers);
			}
		}
	}

	/// <summary>
	/// Counts this turn and, once currentDuration reaches Duration, runs RemovedReaction, plays
	/// Desummon backwards and then calls Remove. If the count starts at 0 and Duration is 3,
	/// removal happens on the third call.
	/// </summary>
	public override IEnumerator OwnerEndOfTurn()
	{
		currentDuration++;
		if (Duration != -1)
		{
			if (currentDuration >= Duration)
			{
				yield return StartCoroutine(RemovedReaction());
				UpdatedCombatChallengeEntity_Nate nate = (UpdatedCombatChallengeEntity_Nate)AppliedTo;
				if (nate && nate.Animation["Desummon"] != null)
				{
					// Setting speed to -1 and time to the clip length plays Desummon from its end
					// back to its start. The coroutine waits that length, then restores speed 1
					// and time 0 so later forward plays behave normally.
					nate.Animation["Desummon"].speed = -1;
					nate.Animation["Desummon"].time = nate.Animation["Desummon"].length;
					nate.PlayAnimation("Desummon", false, 0, false, false, PlayMode.StopSameLayer, QueueMode.CompleteOthers);
					yield return new WaitForSeconds(nate.Animation["Desummon"].length);
					nate.Animation["Desummon"].speed = 1;
					nate.Animation["Desummon"].time = 0;
				}
				Remove();
			}
		}
		yield return null;
	}
}

#endregion

#region Generic Monsters

//taunt the same enemy X times
//Make that enemy attack this guy with increased probability
public class TauntBuff : BaseBuff
{
	/// <summary>
	/// Reported as Duration. It stays 1 until ApplyTaunt sets the turn count.
	/// </summary>
	private int turnsCount = 1;
	/// <summary>
	/// Holds each entity's attack probability from before the taunt. ApplyTaunt fills it and
	/// Removed reads it back.
	/// </summary>
	private Dictionary<UpdatedCombatChallengeEntity, float> prevAttackPercentages;

	public override int Duration
	{
		get { return turnsCount; }
	}

	public override bool RemoveOnDeath{
		get{ return true;}
	}

	public override string IconName
	{
		get { return "icon_buff_taunt"; }
	}


	/// <summary>
	/// TauntBuff. Call this to apply Taunt. 
	/// </summary>
	/// <param name="getAttackedPercentage">Get attacked percentage. float value 0..1</param>
	public void ApplyTaunt(int turnsCount, float getAttackedPercentage)
	{
		this.turnsCount = turnsCount;
		// Reads AppliedTo, so this must be called after the buff has been applied. If there is no
		// challenge, only the turn count changes.
		UpdatedCombatChallenge combatChallenge = AppliedTo.Challenge;
		if (combatChallenge != null)
		{
			IEnumerable<UpdatedCombatChallengeEntity> combatEntities = combatChallenge.GetEntities();
			// Snapshots every entity's probability, including the taunter's, before anything is
			// overwritten.
			prevAttackPercentages = new Dictionary<UpdatedCombatChallengeEntity, float>();
			foreach (UpdatedCombatChallengeEntity combatEntity in combatEntities)
			{
				prevAttackPercentages.Add(combatEntity, combatEntity.getAttackedProbability);
			}

			AppliedTo.getAttackedProbability = getAttackedPercentage;
			// The remainder is split evenly among the other entities. With four entities and 0.7,
			// each other entity gets 0.3 / 3 = 0.1. With 1, the split is skipped and the others
			// get 0.
			float otherProb = 1 - getAttackedPercentage;
			if (otherProb > 0)
			{
				// The count includes the taunting entity itself, hence the minus one.
				otherProb = otherProb / (combatEntities.ToList().Count - 1);
			}
			Debug.Log("Taunt Ability:: [AppliedTo:" + AppliedTo.Name + "] probability: " + getAttackedPercentage);
			Debug.Log("Taunt Ability:: Others probability: " + otherProb);

			foreach (UpdatedCombatChallengeEntity combatEntity in combatEntities)
			{
				if (combatEntity != AppliedTo)
				{
					combatEntity.getAttackedProbability = otherProb;
				}
			}
		}
	}

	/// <summary>
	/// Restores the saved probability for each entity still in the challenge. Entities that were
	/// not present when the taunt started keep their current value.
	/// </summary>
	protected override void Removed()
	{
		if (prevAttackPercentages != null && prevAttackPercentages.Count > 0)
		{
			UpdatedCombatChallenge combatChallenge = AppliedTo.Challenge;
			IEnumerable<UpdatedCombatChallengeEntity> combatEntities = combatChallenge.GetEntities();
			foreach (UpdatedCombatChallengeEntity combatEntity in combatEntities)
			{
				if (prevAttackPercentages.ContainsKey(combatEntity))
				{
					combatEntity.getAttackedProbability = prevAttackPercentages[combatEntity];
				}
			}
		}

		base.Removed();
	}

	/// <summary>
	/// Entities implementing ITauntAbility have their taunting flag cleared and play their finish
	/// animation before the reaction ends.
	/// </summary>
	public override IEnumerator RemovedReaction()
	{
		//Exception for K-KEN's special taunt
		if(AppliedTo is ITauntAbility){
			ITauntAbility tauntObj = AppliedTo as ITauntAbility;
			tauntObj.IsTaunting = false;
			yield return StartCoroutine(tauntObj.PlayTauntFinishedAnimation());
		}

		yield return null;
	}
}

#endregion

#region K-Ken

//used as a representative to UpdatedCombatChallengeEntity_IxvaNix's thorns effect (send damage to attacker / be the shield)
//Set Duration = 2
public class ThornBuff : BaseBuff
{
	/// <summary>
	/// Turn count reported as Duration. It is 2 unless ApplyThorn sets another value.
	/// </summary>
	private int duration = 2;
	/// <summary>
	/// Damage multiplier, taken from potency in Applied.
	/// </summary>
	private float multipliedBy = 1f;

	public override int Duration
	{
		get { return duration; }
	}

	public override string IconName
	{
		get { return "icon_buff_thorns"; }
	}

	public override void Applied(UpdatedCombatChallengeEntity to, UpdatedCombatChallengeEntity by, float potency)
	{
		base.Applied(to, by, potency);
		multipliedBy = potency;
	}

	public void ApplyThorn(int turnsCount)
	{
		this.duration = turnsCount;
	}

	//Thorns damage should not be blockable
	public override int OwnerAttacked(UpdatedCombatChallengeEntity attackedBy, int amount, DamageType damageType, bool isRangeAttack = false, bool isUnblockable = false)
	{
		// Forwards the hit with isUnblockable forced to false, whatever the caller passed.
		return base.OwnerAttacked(attackedBy, amount, damageType, isRangeAttack, false);
	}

	/// <summary>
	/// Runs after the owner is hit. IxvaNix first plays its stun attack if alive. Then the attacker
	/// takes the hit amount plus the owner's Defense, scaled by the multiplier and truncated. For
	/// example, amount 12, Defense 8 and potency 1.5 give (12 + 8) * 1.5 = 30 damage to the
	/// attacker.
	/// </summary>
	public override IEnumerator OwnerAttackedReaction(UpdatedCombatChallengeEntity attackedBy, int amount, DamageType damageType, bool isRangeAttack)
	{
		UpdatedCombatChallengeEntity_IxvaNix ixvanix = AppliedTo as UpdatedCombatChallengeEntity_IxvaNix;
		if(ixvanix != null && ixvanix.IsAlive){
			Debug.Log(" K-Ken should be doing a thorns stun attack now! Potency : " + multipliedBy);
			yield return StartCoroutine(ixvanix.PlayThornStunAttack());


		}


		// The absorbing damage amount should be the one affected by defense
		int damage = amount + AppliedTo.EntityStats.Defense;

		// The damage should be increased by the thorns effect
		float floatDamage = (float)damage;
		floatDamage *= (float)multipliedBy;
		damage = (int)floatDamage;

		#region GetHit Animation

		string getHitAnim = attackedBy.AnimationData.GetNormalHit();
		// An attacker with no normal hit clip takes the damage without an animation.
		if (getHitAnim != string.Empty)
		{
			attackedBy.PlayAnimation(getHitAnim, false, 0, false, false, PlayMode.StopSameLayer, QueueMode.CompleteOthers);
		}

		#endregion

		attackedBy.TakeDamage(damage);

		// thorns feedback color
		Color color = NGUIMath.HexToColor(0xFFCC00FF);
		InstancedMonoBehaviour<DamageTextHandler>.Instance.DisplayText(attackedBy, " " + damage.ToString(), color, 1);

		yield return base.OwnerAttackedReaction(attackedBy, amount, damageType, isRangeAttack);
	}

	protected override void Removed()
	{
		base.Removed();
	}

	public override IEnumerator RemovedReaction()
	{
		Debug.Log("Thorns should be removed!!");
		// Lets IxvaNix play its thorn removal sequence, but only while it is still alive.
		UpdatedCombatChallengeEntity_IxvaNix ixvanix = AppliedTo as UpdatedCombatChallengeEntity_IxvaNix;
		if (ixvanix.IsAlive)
		{
			yield return StartCoroutine(ixvanix.RemoveThorns());
		}

		yield return null;
	}
}

#endregion

#region Tlob

//shieldBuff for Tlob
public class TlobShieldBuff : BaseBuff
{
	/// <summary>
	/// Optional visual. Each use checks it first, so the buff still works without one.
	/// </summary>
	public GooShieldScript ShieldParticle;
	public int _defChange;

	public override string IconName
	{
		get { return "icon_buff_defense_normal_up"; }
	}

	public override int Duration
	{
		get { return 4; }
	}

	public override string Name
	{
		get { return "Shield"; }
	}

	/// <summary>
	/// The shield effect fades out while the owner goes to attack and fades back in when it
	/// returns.
	/// </summary>
	public override void OwnerMovingToAttack()
	{
		if (ShieldParticle)
		{
			ShieldParticle.FadeOut();
		}
	}

	public override void OwnerReturnedFromAttack()
	{
		if (ShieldParticle)
		{
			ShieldParticle.FadeIn();
		}
	}

	//Should grant bonus determined by Targ's Intellect
	public override void Applied(UpdatedCombatChallengeEntity to, UpdatedCombatChallengeEntity by, float potency)
	{
		// The bonus comes from the caster's Intellect: ceil(Intellect * 0.5 * potency). Intellect
		// 7 at potency 1 gives ceil(3.5) = 4 defense. The stat is added before base.Applied is
		// called, and that call does not receive potency.
		int targInt = by.EntityStats.Intellect;

		//this is used for stat summary / hovering
		int bonus = Mathf.CeilToInt(targInt * 0.5f * potency);
		_defChange = bonus;

		to.EntityStats.BonusDefense += _defChange;

		base.Applied(to, by);

	}

	/// <summary>
	/// Fades the effect and destroys its object two seconds later, which gives the fade time to
	/// finish. Then subtracts the stored defense.
	/// </summary>
	protected override void Removed()
	{
		if (ShieldParticle)
		{
			ShieldParticle.FadeOut();
			Destroy(ShieldParticle.gameObject, 2f);
		}
		AppliedTo.EntityStats.BonusDefense -= _defChange;
	}
}

//Tlob defend skill
public class TlobTeamShieldBuff : BaseBuff
{
	/// <summary>
	/// Removed calls RemoveUser on this effect for the owner instead of destroying it.
	/// </summary>
	public GooTeamShieldScript ShieldParticle;
	/// <summary>
	/// Public, so the turn count can be set per instance. Duration returns it.
	/// </summary>
	public int durationTurns = 4;
	private int value = 0;

	public override string IconName
	{
		get { return "icon_buff_defense_normal_up"; }
	}

	public override int Duration
	{
		get { return durationTurns; }
	}

	public override string Name
	{
		get { return "Shield"; }
	}

	public override void OwnerMovingToAttack()
	{
		if (ShieldParticle)
		{
			ShieldParticle.FadeOut();
		}
	}

	public override void OwnerReturnedFromAttack()
	{
		if (ShieldParticle)
		{
			ShieldParticle.FadeIn();
		}
	}

	//Should grant bonus determined by Targ's Intellect
	public override void Applied(UpdatedCombatChallengeEntity to, UpdatedCombatChallengeEntity by, float potency)
	{
		// Uses the same formula as TlobShieldBuff, but here base.Applied runs first and the bonus
		// is kept in value for Removed.
		base.Applied(to, by);

		int targInt = by.EntityStats.Intellect;
		int bonus = Mathf.CeilToInt(targInt * 0.5f * potency);

		value = bonus;
		to.EntityStats.BonusDefense += value;
	}

	protected override void Removed()
	{
		if (ShieldParticle)
		{
			ShieldParticle.RemoveUser(AppliedTo);
		}
		AppliedTo.EntityStats.BonusDefense -= value;
	}
}

#endregion
