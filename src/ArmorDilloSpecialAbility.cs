/*
 * Melee special attack that plays attackAnim and resolves through DoBaseAttack. If the target is
 * defending, the animation slows to 0.05 speed while a "ComboAttack" QTE runs on the target. The
 * QTE callback stores the result and, on a non-zero result, applies endurance damage for
 * baseStunTurns.
 */
using UnityEngine;
using System.Collections;

public class ArmorDilloSpecialAbility : MeleeAbility
{
	public string attackAnim = "power attack";

	protected override IEnumerator ExecuteAbilityChain(AbilityContext context)
	{
		context.NewCaster.PlayAnimation(attackAnim, false);
		UpdatedCombatChallengeEntity target = context.NewGetTarget(0);
		bool defending = target.IsDefending;
		context.NewCaster.Animation[attackAnim].speed = ((!defending) ? 1f : 0.05f);
		float totalAnimationTime = context.NewCaster.Animation[attackAnim].length;
		float preHitPercent = 0f;
		preHitPercent = 0.6f;
		float postHitPercent = 1f - preHitPercent;
		// The hit point is 60% into the clip; a 2 s clip gives a 1.2 s pre-hit time.
		float preHitTime = totalAnimationTime * preHitPercent;
		float postHitTime = totalAnimationTime * postHitPercent;
		int speedDiff = context.NewCaster.EntityStats.Speed - target.EntityStats.Speed;
		// A 40-speed caster against a 10-speed target gives 30, clamped to 25. A slower caster
		// gives 0. The result is passed to RemapClamped with ranges 0–25 and 1–5 as the QTE speed.
		speedDiff = Mathf.Clamp(speedDiff, 0, 25);
		float speed = LAHelpers.RemapClamped(speedDiff, 0f, 25f, 1f, 5f);
		if (defending)
		{
			target.PlayStunningAnimation();
		}
		QTEResult tapResult = QTEResult.FAILED;
		if (defending)
		{
			QTESkill circle = InstancedMonoBehaviour<QTEHandler>.Instance.CreateQTE(target, 0, "ComboAttack", delegate(QTESkill id, QTEResult result)
			{
				tapResult = result;
				if (result != 0)
				{
					TakeEnduranceDamage(context.NewCaster, target, baseStunTurns);
				}
			}, 1, speed);
			yield return new WaitForSeconds(1f - preHitTime);
			context.NewCaster.Animation[attackAnim].speed = 1f;
			yield return new WaitForSeconds(preHitTime);
		}
		else
		{
			yield return new WaitForSeconds(preHitTime);
		}
		// tapResult is set only by the QTE callback. If the callback has not fired by now, it
		// stays FAILED.
		yield return StartCoroutine(context.Challenge.DoBaseAttack(context.NewCaster, target, tapResult != QTEResult.FAILED, false, DamageType.NORMAL, 1.35f, true));
		yield return new WaitForSeconds(0.7f);
	}
}
