/*
 * Defines a taunt ability. After a first-time tutorial and a QTE, a full success plays the taunt,
 * marks the caster as taunting and puts a TauntBuff on the caster itself. The buff is configured
 * with the current level's turns and attacked chance. Finish runs whatever the QTE result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Prilatix.SoundClip;
using UnityEngine;

public class TauntAbility : AbilityWithLevels
{
	[Serializable]
	public class TauntAbilityLevel : AbilityLevel
	{
		public int turnsCount = 1;

		[Range(0f, 1f)]
		public float getAttackedProbability = 0.7f;
	} // class TauntAbilityLevel

	public TauntAbility.TauntAbilityLevel[] levels;

	public override string QTE_ID
	{
		get
		{
			return "Taunt";
		}
	}

	public override AbilityLevel[] Levels
	{
		get { return levels; }
	}

	public override bool NewIsAvailable(UpdatedCombatChallengeEntity caster)
	{
		// A caster implementing ITauntAbility decides availability itself, and the base check is
		// skipped.
		if (caster is ITauntAbility)
		{
			return (caster as ITauntAbility).NewIsAvailable();
		}

		return base.NewIsAvailable(caster);
	}

	protected override IEnumerator CastChain(AbilityContext context)
	{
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

		var caster = context.NewCaster;
		var qte = InstancedMonoBehaviour<QTEHandler>.Instance.CreateQTE(null, 0, "Taunt", null, 0, 2f);

		while (qte.IsRunning)
		{
			yield return new WaitForEndOfFrame();
		}

		// Only a full SUCCESS taunts; MIDDLE counts as a miss here.
		if (qte.Result == QTEResult.SUCCESS)
		{
			ITauntAbility tauntObj = context.NewCaster as ITauntAbility;

			TryPlaySoundEffect(0);

			if (tauntObj != null)
			{
				tauntObj.IsTaunting = true;
				yield return StartCoroutine(tauntObj.PlayTauntAnimation());
			}


			if (InstancedMonoBehaviour<AbilityData>.Instance.TauntEffect != null)
			{
				UnityEngine.Object.Destroy(UnityEngine.Object.Instantiate(
					InstancedMonoBehaviour<AbilityData>.Instance.TauntEffect,
					caster.transform.position, context.NewCaster.transform.rotation), 2f);

				yield return new WaitForSeconds(2f);
			}

			// The caster taunts on its own behalf, so it is both target and source.
			var buff = BaseBuff.ApplyBuff<TauntBuff>(caster, caster);

			// With no levels, the buff keeps whatever defaults it has; otherwise the current
			// level's values apply.
			if (levels != null && levels.Length > 0)
			{
				var abilityLevel = levels[CurrentLevelIndex];
				buff.ApplyTaunt(abilityLevel.turnsCount, abilityLevel.getAttackedProbability);
			}
		}

		yield return null;
		Finish(context);
	}
}
