/*
 * Melee ability that disarms a target after a quick-time event. CastChain shows the QTE tutorial
 * once, records the caster's origin, and moves to the target or, if the target is protected, to
 * its protector. It then runs ExecuteAbilityChain, returns to the origin and calls Finish. On
 * success, ExecuteAbilityChain applies a DisarmBuff built from the current level's turns, damage
 * reduction and endurance damage.
 */
using System;
using System.Collections;
using UnityEngine;

public class ActiveDisarmAbility : MeleeAbility
{
	[Serializable]
	public class ActiveDisarmAbilityLevel : AbilityLevel
	{
		public int turnsCount = 1;

		public int enduranceDamage = 1;

		public float damageReductionPercentage = 0.5f;
	}

	public ActiveDisarmAbilityLevel[] levels;

	public override AbilityLevel[] Levels
	{
		get
		{
			return levels;
		}
	}

	public override string QTE_ID
	{
		get
		{
			return "ActiveDisarm";
		}
	}

	/// <summary>
	/// A Nate caster is available only in the PACIFIST state, skipping the base
	/// DisabledIfHaveAbility rules; other casters use the base rules.
	/// </summary>
	public override bool NewIsAvailable(UpdatedCombatChallengeEntity caster)
	{
		if (caster is UpdatedCombatChallengeEntity_Nate)
		{
			return (caster as UpdatedCombatChallengeEntity_Nate).TranformationState == NateTransformationState.PACIFIST;
		}
		return base.NewIsAvailable(caster);
	}

	protected override IEnumerator CastChain(AbilityContext context)
	{
		UpdatedCombatChallengeEntity caster = context.NewCaster;
		UpdatedCombatChallengeEntity target = context.NewGetTarget(0);
		if (!InstancedMonoBehaviour<QTEHandler>.Instance.HasTutorialBeenShown(QTE_ID))
		{
			InstancedMonoBehaviour<QTEHandler>.Instance.CreateQTETutorial(null, 0, QTE_ID, null, 0, 2f);
			// Polls roughly every frame until the tutorial window is closed, then waits one more
			// frame before moving.
			while (!InstancedMonoBehaviour<QTEHandler>.Instance.TutorialWindow.hasBeenClosed)
			{
				yield return new WaitForSeconds(Time.deltaTime);
			}
			yield return new WaitForSeconds(Time.deltaTime);
		}
		context.OriginPoint = context.NewCaster.transform.position;
		if (CanBeProtected && context.NewGetTarget(0).IsProtected)
		{
			yield return StartCoroutine(MoveToProtectedTargetChain(context));
		}
		else
		{
			yield return StartCoroutine(MoveToTargetChain(context));
		}
		yield return StartCoroutine(ExecuteAbilityChain(context));
		yield return StartCoroutine(MoveToOriginalChain(context));
		yield return null;
		Finish(context);
	}

	protected override IEnumerator MoveToTargetChain(AbilityContext context)
	{
		UpdatedCombatChallengeEntity caster = context.NewCaster;
		UpdatedCombatChallengeEntity target = context.NewGetTarget(0);
		caster.MovingToAttack();
		yield return StartCoroutine(caster.RunTo(target.transform, 3f, 1f, true, "MoveToAttack"));
	}

	protected override IEnumerator MoveToOriginalChain(AbilityContext context)
	{
		UpdatedCombatChallengeEntity caster = context.NewCaster;
		yield return StartCoroutine(caster.JumpToPoint(context.OriginPoint, 6f, 0f, true, "ReturnFromAttack"));
		caster.ReturnedFromAttack();
	}

	/// <summary>
	/// Redirects the attack to the protector. Its starting position is saved in context.Data,
	/// target slot 0 is replaced, and ExecuteProtect runs. A revert is queued on OnFinished so
	/// Finish undoes the swap after the return move. ExecuteAbilityChain then sees the protector as
	/// target 0.
	/// </summary>
	protected virtual IEnumerator MoveToProtectedTargetChain(AbilityContext context)
	{
		UpdatedCombatChallengeEntity caster = context.NewCaster;
		UpdatedCombatChallengeEntity target = context.NewGetTarget(0);
		foreach (BaseBuff buff2 in caster.GetBuffs())
		{
			buff2.OwnerMovingToAttack();
		}
		foreach (BaseBuff buff in caster.GetBuffs())
		{
			buff.OwnerMovingToAttack();
		}
		Vector3 dir = target.transform.position - context.OriginPoint;
		float dist = dir.magnitude;
		Vector3 point = context.OriginPoint + dir.normalized * (dist - 1f);
		caster.MovingToAttack();
		ProtectBuff protection = context.NewGetTarget(0).GetProtection();
		context.Data.Add("Vector3_ProtectorOriginal", protection.AppliedBy.transform.position);
		context.ReplaceTarget(0, protection.AppliedBy);
		protection.ExecuteProtect(context.OriginPoint);
		context.OnFinished.Add(delegate
		{
			protection.Revert(context);
		});
		dir = target.transform.position - context.OriginPoint;
		dist = dir.magnitude;
		point = context.OriginPoint + dir.normalized * (dist - 1f);
		yield return StartCoroutine(caster.RunTo(context.NewGetTarget(0).transform, 3f, 1f, true, "MoveToAttack"));
	}

	protected override IEnumerator ExecuteAbilityChain(AbilityContext context)
	{
		UpdatedCombatChallengeEntity caster = context.NewCaster;
		UpdatedCombatChallengeEntity target = context.NewGetTarget(0);
		IDisarmAbility disarmObj = caster as IDisarmAbility;
		QTESkill qte = InstancedMonoBehaviour<QTEHandler>.Instance.CreateQTE(target, 0, "ActiveDisarm", null, 0, 2f);
		while (qte.IsRunning)
		{
			yield return new WaitForEndOfFrame();
		}
		// Any result other than QTEResult's zero value counts as a hit.
		if (qte.Result != 0)
		{
			if (disarmObj != null)
			{
				yield return StartCoroutine(disarmObj.PlayDisarmAnimation());
			}
			if (InstancedMonoBehaviour<AbilityData>.Instance.BashEffect != null)
			{
				GameObject bashEffect = UnityEngine.Object.Instantiate(InstancedMonoBehaviour<AbilityData>.Instance.BashEffect, target.Center.transform.position, target.transform.rotation) as GameObject;
				bashEffect.transform.Rotate(90f, 0f, 0f);
				UnityEngine.Object.Destroy(bashEffect, 1.5f);
				// The coroutine waits as long as the effect lives, so the buff lands after the
				// bash visual ends.
				yield return new WaitForSeconds(1.5f);
			}
			// A MIDDLE result still disarms but deals no endurance damage.
			int endDamage = (qte.Result != QTEResult.MIDDLE) ? levels[CurrentLevelIndex].enduranceDamage : 0;
			DisarmBuff disarm = BaseBuff.ApplyBuff<DisarmBuff>(target, caster);
			disarm.ApplyDisarm(levels[CurrentLevelIndex].turnsCount, levels[CurrentLevelIndex].damageReductionPercentage, endDamage);
		}
		yield return null;
	}
}
