/*
 * Three-swing melee combo that re-reads the caster and the first target on every swing. Each swing
 * is held at 0.05 speed for 1 - preHitTime seconds, then released so the hit lands one second
 * after it began. Only a target that is defending at that swing gets a ComboAttack quick-time
 * event, and any result other than NONE applies endurance damage. The loop has no early exit, so
 * all three swings run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

public class Combo3LizardsAbility : MeleeAbility
{
	float damageMultiplier = 1f;

	protected override IEnumerator ExecuteAbilityChain(AbilityContext context)
	{
		UpdatedCombatChallengeEntity caster;
		UpdatedCombatChallengeEntity target;
		
		int i = 0;
		QTEResult tapResult;
		while (i < 3) {
			caster = context.NewCaster;
			target = context.NewGetTarget(0);
			
			bool defending = target.IsDefending;

			// The third swing plays this default name directly. The first two play the caster's
			// first attack animation and use the name it returns.
			string attackAnim = "Attack1";
			switch (i)
			{
				case 0:
					attackAnim = caster.PlayAttackAnimation1(false, 0f);
					break;
				case 1:
					attackAnim = caster.PlayAttackAnimation1(false, 0f);
					break;
				case 2:
					caster.PlayAnimation(attackAnim);
					break;
			}

			caster.Animation[attackAnim].speed = .05f;
			
			float totalAnimationTime = caster.Animation[attackAnim].length;
			float preHitPercent = 0f;
			// Swings after the first use the second attack's hit percentage.
			preHitPercent = i == 0?caster.AnimationData.Attack1HitPercentage:caster.AnimationData.Attack2HitPercentage;
			float postHitPercent = 1f - preHitPercent;
			float preHitTime = totalAnimationTime * preHitPercent;
			float postHitTime = totalAnimationTime * postHitPercent;
			
			int speedDiff = target.EntityStats.Speed - caster.EntityStats.Speed;

			speedDiff = Mathf.Clamp(speedDiff, 0, 30);
			float speed = 1f + 1f * (float)((float)speedDiff / 30.0f);
			
			if (target.IsDefending)
			{
				target.PlayStunningAnimation();
			}

			// Reset on each swing. Without a QTE it stays FAILED for the hit.
			tapResult = QTEResult.FAILED;
			if (defending)
			{
				QTESkill circle = InstancedMonoBehaviour<QTEHandler>.Instance.CreateQTE(target, 0, "ComboAttack", delegate(QTESkill id, QTEResult result)
				{
				    tapResult = result;
				    if (result != QTEResult.NONE)
				    {
				        TakeEnduranceDamage(context.NewCaster, target, baseStunTurns);
				    }
				}, 1, speed);

			}

			yield return new WaitForSeconds(1f - preHitTime);

			context.NewCaster.Animation[attackAnim].speed = 1f;
			yield return new WaitForSeconds(preHitTime);

			yield return StartCoroutine(context.Challenge.DoBaseAttack(context.NewCaster, target, tapResult != QTEResult.FAILED, false, DamageType.NORMAL, damageMultiplier));
			
			yield return new WaitForSeconds(postHitTime/2f);

			// Only the first two swings return toward idle here. They fall back to the plain idle
			// animation when the caster has no Attack1-to-idle clip.
			switch (i)
			{
				case 0:
					if (caster.AnimationData.AnimAttack1ToIdle != null)
					{
						Debug.Log(caster.AnimationData.GetAttackToIdle1());
						caster.PlayAttackToIdle1(true, 0.1f);
					}
					else
					{
						caster.PlayIdleAnimation(true, false, 0.1f, false);
					}
					break;
				case 1:
					if (caster.AnimationData.AnimAttack1ToIdle != null)
					{
						Debug.Log(caster.AnimationData.GetAttackToIdle1());
						caster.PlayAttackToIdle1(true, 0.1f);
					}
					else
					{
						caster.PlayIdleAnimation(true, false, 0.1f, false);
					}
					break;

			}
			
			yield return new WaitForSeconds(postHitTime/2f);
			i++;
		}
	}
}
