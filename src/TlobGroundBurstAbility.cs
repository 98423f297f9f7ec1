/*
 * Deals magic damage to a group of entities after a QTE that does not fail. The damage is built
 * from the caster's intellect, the level multiplier, the spell bonus and the QTE potency. It is
 * turned into a multiple of BaseDamage for DoBaseAttack. Burst effects spawn on all targets first,
 * then the hits start together, and the cast waits only for the last one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Prilatix.SoundClip;
using UnityEngine;

public class TlobGroundBurstAbility : AbilityWithLevels
{
	[Serializable]
	public class GroundBurstAbilityLevel : AbilityLevel
	{
		public float damageMultiplier = 3f;
	}

	public UnityEngine.GameObject BurstEffect;
	/// <summary>
	/// Persists between casts; with no levels, the last value is used, starting at 3.
	/// </summary>
	private float damageMultiplier = 3f;
	public TlobGroundBurstAbility.GroundBurstAbilityLevel[] levels;

	public override string QTE_ID
	{
		get
		{
			return "Burst";
		}
	}

	public override AbilityLevel[] Levels
	{
		get
		{
			return levels;
		}
	}

	protected override IEnumerator CastChain(AbilityContext context)
	{

		var caster = context.NewCaster;
		// Targets are fixed when the cast starts, before the tutorial and QTE waits.
		var targets = context.Challenge.GetEntities(false, true).ToList();

		if (!InstancedMonoBehaviour<QTEHandler>.Instance.HasTutorialBeenShown(QTE_ID))
		{
			var qteTut = InstancedMonoBehaviour<QTEHandler>.Instance.CreateQTETutorial(
				null, 0,
				QTE_ID, null, 0, 2f);

			while (!InstancedMonoBehaviour<QTEHandler>.Instance.TutorialWindow.hasBeenClosed)
			{
				yield return new WaitForSeconds(Time.deltaTime);
			}

			yield return new WaitForSeconds(1f);
		}
		var qte = InstancedMonoBehaviour<QTEHandler>.Instance.CreateQTE(null, 0, QTE_ID, null, 1, 2f);

		while (qte.IsRunning)
		{
			yield return new WaitForEndOfFrame();
		}

		if (qte.Result != QTEResult.FAILURE)
		{
			if (levels != null && levels.Length > 0)
			{
				damageMultiplier = levels[CurrentLevelIndex].damageMultiplier;
			}

			caster.DisplayCastingParticles();

			InstancedMonoBehaviour<SoundManager>.Instance.GetManager("SPELL").PlayClip("Tlob_Burst");

			var spellBonus = context.NewCaster.GetSpellBonus();
			var baseDamage = context.NewCaster.EntityStats.Intellect + context.NewCaster.EntityStats.BonusIntellect;
			// A partial result loses a further 0.1; e.g. SuccessPercentage 0.9 gives 0.8.
			var potency = qte.Result == QTEResult.SUCCESS ? 1f : qte.SuccessPercentage - 0.1f;
			var finalDamage = (baseDamage * damageMultiplier + spellBonus) * potency;
			// The damage is expressed as a multiple of BaseDamage, the form damageMultiplier takes
			// in doBufferDamage. E.g. intellect 10 + 2 = 12, times 3 gives 36, plus spellBonus 4
			// gives 40, times 0.8 gives 32, and BaseDamage 16 gives a multiplier of 2.
			var multiplier = finalDamage / caster.EntityStats.BaseDamage;
			Debug.Log("Burst damage: Spell Bonus: " + spellBonus + " Total Damage: " + finalDamage);

			caster.PlayAttackAnimation2();
			yield return new WaitForSeconds(1f);
			caster.PlayAttackToIdle2();

			for(var i = 0; i < targets.Count; i++)
			{
				// play effect
				var effect = Instantiate(BurstEffect, targets[i].transform.position, caster.transform.rotation) as GameObject;
				effect.transform.Rotate(-90f, 180f, 0f);
				Destroy(effect, 5f);
			}

			yield return new WaitForSeconds(1f);

			for (var i = 0; i < targets.Count; i++)
			{
				// All attacks but the last run in parallel; awaiting the last one keeps the cast
				// open until it completes.
				if (i == targets.Count - 1)
				{
					// last enemy
					yield return StartCoroutine(context.Challenge.DoBaseAttack(caster, targets[i],
						type: DamageType.MAGIC,
						damageMultiplier: multiplier,
						gainSpirit: false));
				}
				else
				{
					var coroutine = context.Challenge.DoBaseAttack(caster, targets[i],
						type: DamageType.MAGIC,
						damageMultiplier: multiplier,
						gainSpirit: false);
					StartCoroutine(coroutine);
				}
			}

			yield return new WaitForSeconds(0.5f);
		}

		Finish(context);
	}
}
