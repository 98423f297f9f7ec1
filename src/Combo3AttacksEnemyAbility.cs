/*
 * Three-hit melee combo against the first target, using the caster's first, second and third
 * attack animations. If the target was defending when the combo began, each swing is slowed while
 * a ComboAttack quick-time event runs on the target. Any result other than NONE applies endurance
 * damage, and the hit then lands one second after the swing began. The combo ends early when the
 * caster is stunned or the target dies.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

public class Combo3AttacksEnemyAbility : MeleeAbility
{
	float damageMultiplier = 1f;
	protected override IEnumerator ExecuteAbilityChain(AbilityContext context)
	{
		UpdatedCombatChallengeEntity caster = context.NewCaster;
		UpdatedCombatChallengeEntity target = context.NewGetTarget(0);

		bool defending = target.IsDefending;

		string attackAnim1 = caster.GetAnimation(caster.AnimationData.GetAttack1()).name;
		// A caster with no second or third attack animation repeats the first one for those
		// swings.
		string attackAnim2 = caster.GetAnimation(caster.AnimationData.GetAttack2()) == null ? 
				attackAnim1 : caster.GetAnimation(caster.AnimationData.GetAttack2()).name;
		string attackAnim3 = caster.GetAnimation(caster.AnimationData.GetAttack3()) == null ? 
				attackAnim1 : caster.GetAnimation(caster.AnimationData.GetAttack3()).name;
		
		string attackAnim;
		int i = 0;
		QTEResult tapResult;
		float preHitPercent;
		while (i < 3) {
			preHitPercent = 0f;
			attackAnim = attackAnim1;
			switch (i){
			case 0:
				attackAnim = attackAnim1;
				caster.PlayAnimation(attackAnim1);
				preHitPercent = caster.AnimationData.Attack1HitPercentage;
				break;
			case 1:
				attackAnim = attackAnim2;
				caster.PlayAnimation(attackAnim2);
				preHitPercent = caster.AnimationData.Attack2HitPercentage;
				break;
			case 2:
				attackAnim = attackAnim3;
				caster.PlayAnimation(attackAnim3);
				preHitPercent = caster.AnimationData.Attack3HitPercentage;
				break;
			}
			
			tapResult = QTEResult.FAILED;
			float totalAnimationTime = caster.Animation[attackAnim].length;
			float postHitPercent = 1f - preHitPercent;
			// With a 1.2 second animation and a hit percentage of 0.4, the hit comes 0.48 seconds
			// in and 0.72 seconds of follow-through remain. Half of that follow-through is waited
			// out after the hit.
			float preHitTime = totalAnimationTime * preHitPercent;
			float postHitTime = totalAnimationTime * postHitPercent;

			if (defending)
			{
				caster.Animation[attackAnim].speed = .05f;
				int speedDiff = target.EntityStats.Speed - caster.EntityStats.Speed;

				speedDiff = Mathf.Clamp(speedDiff, 0, 30);
				float speed = 1f + 1f * (float)((float)speedDiff / 30.0f);
				
				target.PlayStunningAnimation();
				
				QTESkill circle = InstancedMonoBehaviour<QTEHandler>.Instance.CreateQTE(target, 0, "ComboAttack", delegate(QTESkill id, QTEResult result)
				{
				    tapResult = result;
				    if (result != QTEResult.NONE)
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


			yield return StartCoroutine(context.Challenge.DoBaseAttack(context.NewCaster, target, tapResult != QTEResult.FAILED, false, DamageType.NORMAL, damageMultiplier));
			yield return new WaitForSeconds(postHitTime/2f);
			// Checked after each hit, so a stun or a kill cuts the remaining swings.
			if (caster.Stunned || !target.IsAlive) break;
			i++;
		}
		
		// Plays the third swing's return-to-idle whichever swing the combo stopped on.
		caster.PlayAttackToIdle3(false, 0.1f);
		
		yield return new WaitForSeconds(.2f);
	}
}
