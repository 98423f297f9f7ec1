/*
 * Two-hit melee combo against the first target. If the target was defending when the combo began,
 * each swing is slowed while a ComboAttack quick-time event runs on the target, and the hit lands
 * about one second after the swing starts. Otherwise the hit lands at the animation's hit point.
 * The combo stops early if the caster is stunned or the target dies.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

public class Combo2AttacksEnemiesAbility  : MeleeAbility
{
	protected override IEnumerator ExecuteAbilityChain(AbilityContext context)
	{
		UpdatedCombatChallengeEntity caster = context.NewCaster;
		UpdatedCombatChallengeEntity target = context.NewGetTarget(0);

		// Read once, so a change in the target's defending state mid-combo does not alter later
		// swings.
		bool defending = target.IsDefending;

		string attackAnim;
		int i = 0;
		QTEResult tapResult;
		while (i < 2) {
			attackAnim = "";
			switch (i){
			case 0:
				attackAnim = caster.PlayAttackAnimation1(false, 0f);
				break;
			case 1:
				attackAnim = caster.PlayAttackAnimation2(false, 0f);
				break;
			}
			
			tapResult = QTEResult.FAILED;
			float totalAnimationTime = caster.Animation[attackAnim].length;
			float preHitPercent = 0f;
			preHitPercent = i == 0?caster.AnimationData.Attack1HitPercentage:caster.AnimationData.Attack2HitPercentage;
			float postHitPercent = 1f - preHitPercent;
			float preHitTime = totalAnimationTime * preHitPercent;
			float postHitTime = totalAnimationTime * postHitPercent;

			if (defending)
			{
				caster.Animation[attackAnim].speed = .05f;
				int speedDiff = target.EntityStats.Speed - caster.EntityStats.Speed;

				speedDiff = Mathf.Clamp(speedDiff, 0, 30);
				// The speed difference, clamped to 0..30, maps to a QTE speed of 1 to 2: target 25
				// against caster 10 gives 1.5.
				float speed = 1f + 1f * (float)((float)speedDiff / 30.0f);
				Debug.Log("speed: " + speed + " diff: " + speedDiff);
				
				target.PlayStunningAnimation();
				
				QTESkill circle = InstancedMonoBehaviour<QTEHandler>.Instance.CreateQTE(target, 0, "ComboAttack", delegate(QTESkill id, QTEResult result)
				{
				    tapResult = result;
				    if (result != QTEResult.NONE)
				    {
				        TakeEnduranceDamage(context.NewCaster, target, 3);
				    }
				}, 1, speed);

				// The swing is held at 0.05 speed for 1 - preHitTime, then restored, so the
				// remaining preHitTime brings it to the hit frame.
				yield return new WaitForSeconds(1f - preHitTime);
				context.NewCaster.Animation[attackAnim].speed = 1f;
				yield return new WaitForSeconds(preHitTime);
			}
			else
			{
				yield return new WaitForSeconds(preHitTime);
			}


			yield return StartCoroutine(context.Challenge.DoBaseAttack(context.NewCaster, target, tapResult != QTEResult.FAILED));
			yield return new WaitForSeconds(postHitTime/2f);
			if (caster.Stunned || !target.IsAlive) break;
			i++;
		}
		
		caster.PlayAttackToIdle2(false, 0.1f);
		
		yield return new WaitForSeconds(.2f);
	}
}
