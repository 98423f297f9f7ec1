/*
 * Melee ability that runs a one-time tutorial, then a Cleave quick-time event, then swings once
 * and attacks every entity the current challenge returns, scaled by the level's multiplier and the
 * QTE success. CastChain puts the first of those entities into the context so the base chain has a
 * target. ExecuteAbilityChain then waits for the QTE, plays the caster's cleave animation and
 * effect, and runs DoBaseAttack for each entity in turn.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Holoville.HOTween;
using LitJson;
using UnityEngine;

public class CleaveAbility : MeleeAbility
{
	public GameObject cleaveEffect;

	public override string QTE_ID
	{
		get
		{
			return "Cleave";
		}
	}

	public override AbilityLevel[] Levels
	{
		get
		{
			return levels;
		}
	}

	public CleaveAbilityLevel[] levels;

	protected override IEnumerator CastChain(AbilityContext context)
	{
		IEnumerable<UpdatedCombatChallengeEntity> entities = InstancedMonoBehaviour<ChallengeGUI>.Instance.CurrentChallenge.GetEntities(false, true);
		
		// Only the first entity is recorded as the context target; the damage step later attacks
		// all of them.
		UpdatedCombatChallengeEntity enemy = entities.ToList()[0];
		context.AddNewTarget(enemy);
		
		return base.CastChain(context);
	}

	public override bool NewIsAvailable (UpdatedCombatChallengeEntity caster)
	{
		// Available only to an UpdatedCombatChallengeEntity_Nate caster with its sword summoned.
		// Any other caster type gives false.
		UpdatedCombatChallengeEntity_Nate nate = caster as UpdatedCombatChallengeEntity_Nate;
		if (nate && nate.HasSwordSummoned ()) {
			return true;
		}
		return false;
	}

	protected override IEnumerator ExecuteAbilityChain(AbilityContext context)
	{
		if (!InstancedMonoBehaviour<QTEHandler>.Instance.HasTutorialBeenShown(QTE_ID))
		{
			QTESkill qteTut = InstancedMonoBehaviour<QTEHandler>.Instance.CreateQTETutorial(null, 0, QTE_ID, null, 0, 2f);
			while (!InstancedMonoBehaviour<QTEHandler>.Instance.TutorialWindow.hasBeenClosed)
			{
				yield return new WaitForEndOfFrame();
			}
			yield return new WaitForSeconds(0.8f);
		}

		yield return new WaitForSeconds(0.4f);

		IEnumerable<UpdatedCombatChallengeEntity> targets = InstancedMonoBehaviour<ChallengeGUI>.Instance.CurrentChallenge.GetEntities(false, true);
		QTESkill qte = InstancedMonoBehaviour<QTEHandler>.Instance.CreateQTE(null, 0, QTE_ID, null, 0, 2f);
		while (qte.IsRunning)
		{
			yield return new WaitForEndOfFrame();
		}
		yield return new WaitForSeconds(0.4f);

		UpdatedCombatChallengeEntity_Nate nateEntity = context.NewCaster as UpdatedCombatChallengeEntity_Nate;
		StartCoroutine(nateEntity.PlayCleaveSpellAnimation());
		TryPlaySoundEffect(0);
		if (cleaveEffect != null)
		{
			yield return new WaitForSeconds(0.2f);
			// Spawned at the caster's centre, 0.2 units down and 0.8 back along its facing, and
			// removed after 1.6 seconds.
			GameObject slash = Instantiate(cleaveEffect, nateEntity.Center.transform.position+ nateEntity.transform.up * -0.2f + nateEntity.transform.forward * -0.8f,
				context.NewCaster.transform.rotation) as GameObject;
			Destroy(slash, 1.6f);
		}
		else
		{
			yield return new WaitForSeconds(1.1f);
		}
		yield return new WaitForSeconds(1f);

		float potency = qte.SuccessPercentage;
		// Level multiplier times QTE success: 1.5 at 80% success gives 1.2.
		float damageMultiplier = levels[CurrentLevelIndex].damageMultiplier * potency;
		foreach (UpdatedCombatChallengeEntity target in targets)
		{
			// Hits run one after another, and each is awaited before the next starts.
			yield return StartCoroutine(context.Challenge.DoBaseAttack(context.NewCaster, target, false, false, DamageType.LIGHT, damageMultiplier, false));
		}
		
		yield return new WaitForSeconds(.7f);
	}
	
	[Serializable]
	public class CleaveAbilityLevel : AbilityLevel
	{
		public float damageMultiplier = 1.5f;
	}
}
