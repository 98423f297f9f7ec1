/*
 * Provides the base component for a status effect that lives on an entity's GameObject. ApplyBuff
 * adds a new component, then calls Initialize and Applied, which register it through BuffApplied.
 * If the component already exists, ApplyBuff restarts its turn count instead. OwnerEndOfTurn
 * counts turns, plays RemovedReaction and calls Remove once Duration is reached, and -1 means it
 * never expires. Remove unregisters the buff, runs the Removed hook and destroys the component.
 * doBufferDamage passes a hit through every buff on the target, applies defense and then starts
 * each buff's reaction coroutine.
 */
using System;
using System.Collections;
using Prilatix.SoundClip;
using UnityEngine;

public class BaseBuff : MonoBehaviour
{
	public UpdatedCombatChallengeEntity AppliedTo;

	public UpdatedCombatChallengeEntity AppliedBy;

	/// <summary>
	/// Counts end-of-turns since the buff was applied or last reapplied; AddDuration pushes it back
	/// to extend the buff.
	/// </summary>
	public int currentDuration;

	public virtual string Name
	{
		get { return "DEFAULT BUFF"; }
	}

	public virtual int Duration
	{
		get { return 10; }
		// The base setter discards the value, so assigning Duration only works in subclasses that
		// override it.
		set { }
	}

	public virtual int DurationLeft
	{
		// E.g. Duration 4 and currentDuration 1 leave 3.
		get { return Duration - currentDuration; }
	}

	public virtual string IconName
	{
		get { return string.Empty; }
	}

	public virtual bool RemoveOnDeath
	{
		get { return true; }
	}

	public virtual void Initialize() { }

	public virtual void ReApplied() { }

	public virtual void ReApplied(float potency) { }

	public virtual IEnumerator doBufferDamage(UpdatedCombatChallengeEntity attacker,
		UpdatedCombatChallengeEntity target,
		DamageType type = DamageType.NORMAL,
		float damageMultiplier = 1f,
		bool gainSpirit = true,
		bool isRangeAttack = false,
		string customPrefix = "",
		string customAffix = "",
		Color customColor = default(Color),
		bool randomDamageTextOffset = false)
	{
		// Truncates to int; e.g. BaseDamage 20 and multiplier 1.5 give 30.
		var damage = (int)(attacker.EntityStats.BaseDamage * damageMultiplier);
		Debug.Log("-->>" + attacker.Name + " attacking " + target.Name + " with Damage x Multiplier = " + damage);
		var evaded = false;

		// Each buff on the target sees the damage as left by the buffs before it, as in a direct hit.
		foreach (var buff in target.GetBuffs())
		{
			damage = buff.OwnerAttacked(attacker, damage, type, isRangeAttack);
		}

		Debug.Log(">>" + attacker.Name + " attacking " + target.Name + " with Damage after buffs.OwnerAttacked = " + damage);

		if (type != DamageType.MAGIC)
		{
			// MAGIC damage skips DefenseReduction and this fallback. When defense cancels the hit,
			// it becomes 10% of the attacker's Strength, at least 1; e.g. 30 - 35 gives -5, then
			// Strength 12 gives 1.
			damage = Mathf.RoundToInt((float)damage - target.EntityStats.DefenseReduction);

			if (damage <= 0)
			{
				damage = Mathf.RoundToInt((float)attacker.EntityStats.Strength * 0.1f);

				if (damage == 0)
				{
					damage = 1;
				}
			}
		}

		damage = Mathf.Clamp(damage, 1, int.MaxValue);

		// Spirit is not gained for hits on a barricade.
		if (gainSpirit && !(target is UpdatedCombatChallengeEntity_Barricade))
		{
			InstancedMonoBehaviour<PlayerInventory>.Instance.GainSpirit(1);
		}

		if (damage > 0)
		{
			// On a lethal hit, the buffs marked RemoveOnDeath only have their RemovedReaction
			// coroutines started, on this component, before the damage lands. The loop runs
			// backwards over the list.
			if (target.Health <= damage)
			{
				var buffs = target.GetBuffs();

				for (int i = buffs.Count - 1; i >= 0; i--)
				{
					if (buffs[i] != null && buffs[i].RemoveOnDeath)
					{
						StartCoroutine(buffs[i].RemovedReaction());
					}
				}
			}

			target.TakeDamage(damage);
		}

		SoundClip.TryPlaySoundClip(InstancedMonoBehaviour<AbilityData>.Instance.GenericGettingHitSound);
		target.PlayDamageTakenAnimation(damage);

		UnityEngine.Object.Destroy(UnityEngine.Object.Instantiate(
			InstancedMonoBehaviour<AbilityData>.Instance.HitParticlesNormal,
			target.Center.transform.position, target.transform.rotation), 5f);

		InstancedMonoBehaviour<DamageTextHandler>.Instance.DisplayText(target, damage.ToString(),
			NGUIMath.HexToColor(0xffcc00ffu), 1f, false);

		InstancedMonoBehaviour<ComicCamera>.Instance.CameraShake(0.25f, 0.05f);

		// The reactions are started, not awaited, with the final damage amount, so they overlap
		// with whatever runs next.
		foreach (var buff in target.GetBuffs())
		{
			StartCoroutine(buff.OwnerAttackedReaction(attacker, damage, type, isRangeAttack));
		}

		yield return null;
	}


	public virtual IEnumerator OwnerEndOfTurn()
	{
		currentDuration++;

		// The removal reaction is awaited before Remove, which destroys this component and stops
		// its coroutines.
		if ((Duration != -1) && (currentDuration >= Duration))
		{
			yield return StartCoroutine(RemovedReaction());
			Remove();
		}

		yield return null;
	}

	public virtual IEnumerator OwnerStartOfTurn()
	{
		yield return null;
	}

	public virtual IEnumerator OwnerAttackedReaction(UpdatedCombatChallengeEntity attackedBy, int amount, DamageType damageType, bool isRangeAttack = false)
	{
		yield return null;
	}

	public virtual int OwnerAttacked(UpdatedCombatChallengeEntity attackedBy, int amount, DamageType damageType, bool isRangeAttack = false, bool isUnblockable = false)
	{
		return amount;
	}

	public virtual void OwnerMovingToAttack()
	{
	}

	public virtual void OwnerReturnedFromAttack()
	{
	}

	public virtual void Applied(UpdatedCombatChallengeEntity to, UpdatedCombatChallengeEntity by)
	{
		AppliedTo = to;
		AppliedBy = by;

		to.BuffApplied(this);
	}

	/// <summary>
	/// The base version ignores potency and registers the buff the same way as the two-argument
	/// overload.
	/// </summary>
	public virtual void Applied(UpdatedCombatChallengeEntity to, UpdatedCombatChallengeEntity by, float potency)
	{
		AppliedTo = to;
		AppliedBy = by;

		to.BuffApplied(this);
	}

	public void Remove()
	{
		// Unregisters the buff before the Removed hook runs, so subclass cleanup happens after the
		// entity has dropped it.
		AppliedTo.BuffRemoved(this);
		Removed();

		// Unity's overloaded null test is false for destroyed objects. StopAllCoroutines runs
		// before Destroy, so this component's coroutines end with it.
		if (this != null && gameObject != null)
		{
			StopAllCoroutines();
			UnityEngine.Object.Destroy(this);
		}
	}

	public virtual IEnumerator RemovedReaction()
	{
		yield return null;
	}

	protected virtual void Removed()
	{
	}

	public static T ApplyBuff<T>(UpdatedCombatChallengeEntity to, UpdatedCombatChallengeEntity by, out bool applied) where T : BaseBuff
	{
		// Keeps at most one component of type T per GameObject. A repeat application calls
		// ReApplied and restarts the count instead of stacking.
		var buff = to.gameObject.GetComponent<T>();

		if (buff == null)
		{
			buff = to.gameObject.AddComponent<T>();
			buff.Initialize();
			buff.Applied(to, by);
			applied = true;
		}
		else
		{
			buff.ReApplied();
			buff.currentDuration = 0;
			applied = false;
		}

		return buff;
	}

	public static T ApplyBuff<T>(UpdatedCombatChallengeEntity to, UpdatedCombatChallengeEntity by) where T : BaseBuff
	{
		// Unlike the other overloads, this one does not call ReApplied on an existing buff; it
		// only restarts its turn count.
		var buff = to.gameObject.GetComponent<T>();

		if (buff == null)
		{
			buff = to.gameObject.AddComponent<T>();
			buff.Initialize();
			buff.Applied(to, by);
		}
		else
		{
			buff.currentDuration = 0;
		}

		return buff;
	}

	public static T ApplyBuff<T>(UpdatedCombatChallengeEntity to, UpdatedCombatChallengeEntity by, out bool applied, float potency) where T : BaseBuff
	{
		var buff = to.gameObject.GetComponent<T>();

		if (buff == null)
		{
			buff = to.gameObject.AddComponent<T>();
			buff.Initialize();
			buff.Applied(to, by, potency);
			applied = true;
		}
		else
		{
			buff.ReApplied(potency);
			buff.currentDuration = 0;
			applied = false;
		}

		return buff;
	}

	public static T ApplyBuff<T>(UpdatedCombatChallengeEntity to, UpdatedCombatChallengeEntity by, float potency) where T : BaseBuff
	{
		var buff = to.gameObject.GetComponent<T>();

		if (buff == null)
		{
			buff = to.gameObject.AddComponent<T>();
			buff.Initialize();
			buff.Applied(to, by, potency);
		}
		else
		{
			// Here the count is reset before ReApplied(potency), while the out overload resets it
			// afterwards. This matters only if ReApplied reads currentDuration.
			buff.currentDuration = 0;
			buff.ReApplied(potency);
		}

		return buff;
	}

	public void AddDuration(int turnd)
	{
		// E.g. Duration 4, currentDuration 3 and AddDuration(2) give currentDuration 1, so 3 more
		// end-of-turns remain.
		currentDuration -= turnd;
	}
}
