/*
 * Lets a caster put a counter-disarm buff on itself, after a one-time QTE tutorial. The active
 * level supplies the buff's turn count, endurance damage and damage reduction. The read-only
 * properties expose those same three values and fall back to fixed defaults when no levels are
 * configured. For a caster of the Nate entity type, availability is decided only by whether its
 * transformation state is PACIFIST.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Prilatix.SoundClip;

public class CounterDisarmAbility : AbilityWithLevels
{
	public CounterDisarmAbilityLevel[] levels;
	public override AbilityLevel[] Levels { get { return levels; } }
	public override string QTE_ID { get { return "CounterDisarm"; } }

	/// <summary>
	/// Falls back to 1 when the levels array is null or empty; otherwise reads the entry at
	/// CurrentLevelIndex.
	/// </summary>
	public int TurnsCount
	{
		get
		{
			if (levels != null && levels.Length > 0)
				return levels[CurrentLevelIndex].turnsCount;
			return 1;
		}
	}
	public int EnduranceDamage
	{
		get
		{
			if (levels != null && levels.Length > 0)
				return levels[CurrentLevelIndex].enduranceDamage;
			return 1;
		}
	}
	/// <summary>
	/// The fallback here is 1.0, which is a full reduction, while a level's own field defaults to
	/// 0.5.
	/// </summary>
	public float DamageReductionPercontage
	{
		get
		{
			if (levels != null && levels.Length > 0)
				return levels[CurrentLevelIndex].damageReductionPercentage;
			return 1.0f;
		}
	}

	/// <summary>
	/// For a Nate caster this replaces the base check entirely, so only the PACIFIST state matters;
	/// any other caster uses the base rule.
	/// </summary>
	public override bool NewIsAvailable (UpdatedCombatChallengeEntity caster)
	{
		if (caster is UpdatedCombatChallengeEntity_Nate)
			return (caster as UpdatedCombatChallengeEntity_Nate).TranformationState == NateTransformationState.PACIFIST;
		return base.NewIsAvailable (caster);
	}

	protected override IEnumerator CastChain (AbilityContext context) 
	{
		// Waits for the player to close the tutorial window, then pauses one more second before
		// casting. Both happen only the first time this QTE_ID is used.
		if (!InstancedMonoBehaviour<QTEHandler>.Instance.HasTutorialBeenShown(QTE_ID))
		{
			QTESkill qteTut = InstancedMonoBehaviour<QTEHandler>.Instance.CreateQTETutorial(null, 0, QTE_ID);
			while (!InstancedMonoBehaviour<QTEHandler>.Instance.TutorialWindow.hasBeenClosed)
			{
				yield return new WaitForSeconds(Time.deltaTime);
			}
			yield return new WaitForSeconds(1f);
		}

		UpdatedCombatChallengeEntity caster = context.NewCaster;
		InstancedMonoBehaviour<DamageTextHandler>.Instance.DisplayText(caster, "Counter Disarm Active", Color.yellow, 1.0f, false);

		// The caster is both the target and the source of the buff. Its values are set right after
		// it is created, reading the current level directly.
		CounterDisarmBuff buff = BaseBuff.ApplyBuff<CounterDisarmBuff>(caster, caster);
		buff.setDisarmData(levels[CurrentLevelIndex].turnsCount, levels[CurrentLevelIndex].enduranceDamage, levels[CurrentLevelIndex].damageReductionPercentage);

		yield return null;
		Finish(context);
	}

	[Serializable]
	public class CounterDisarmAbilityLevel : AbilityLevel
	{
		public int turnsCount = 1;
		public int enduranceDamage = 1;
		public float damageReductionPercentage = 0.5f;
	}
}
