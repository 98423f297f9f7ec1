/*
 * Two-hit combo for an UpdatedCombatChallengeEntity_Mya caster in which the target gets a
 * ComboAttack quick-time event on every swing. Each swing is held at 0.05 speed and then released,
 * so the hit lands 1.4 seconds after the swing began with the axe summoned, or 1.25 seconds
 * without. A NONE result against a defending target applies endurance damage and breaks off at
 * once. Against any other target, NONE skips the hit and ends the combo after this swing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

public class Combo2AttacksMyaAbility  : MeleeAbility
{
	protected override IEnumerator ExecuteAbilityChain(AbilityContext context)
	{
		UpdatedCombatChallengeEntity caster;
		UpdatedCombatChallengeEntity target;
		
		string attackAnim;
		int i = 0;
		QTEResult tapResult;
		while (i < 2) {
			caster = context.NewCaster;
			target = context.NewGetTarget(0);
			
			Debug.Log((caster as UpdatedCombatChallengeEntity_Mya).HasAxeSummoned());
			
			attackAnim = "";
			switch (i){
			case 0:
				attackAnim = caster.PlayAttackAnimation1(false, 0f);
				break;
			case 1:
				attackAnim = caster.PlayAttackAnimation2(false, 0f);
				Debug.Log("2 : " + attackAnim);
				break;
			}
			Debug.Log(attackAnim);
			caster.Animation[attackAnim].speed = .05f;
			
			float totalAnimationTime = caster.Animation[attackAnim].length;
			float preHitPercent = 0f;
			preHitPercent = i == 0?caster.AnimationData.Attack1HitPercentage:caster.AnimationData.Attack2HitPercentage;
			float postHitPercent = 1f - preHitPercent;
			float preHitTime = totalAnimationTime * preHitPercent;
			float postHitTime = totalAnimationTime * postHitPercent;
			
			int speedDiff = target.EntityStats.Speed - caster.EntityStats.Speed;
			
			speedDiff = Mathf.Clamp(speedDiff, 0, 30);
			float speed = 1f + 1f * (float)((float)speedDiff / 30.0f);
			
			Debug.Log("speed: " + speed + " diff: " + speedDiff);
			
			bool stopAfterThis = false;
			// Reset on each swing; the callback overwrites it. If the callback has not run by the
			// check below, the swing counts as FAILED.
			tapResult = QTEResult.FAILED;
			QTESkill circle = InstancedMonoBehaviour<QTEHandler>.Instance.CreateQTE(target, 0, "ComboAttack", delegate(QTESkill id, QTEResult result)
			{
			    tapResult = result;
			}, 1, speed);
			
			if ((caster as UpdatedCombatChallengeEntity_Mya).HasAxeSummoned())
			{
					yield return new WaitForSeconds(1.4f - preHitTime);
			}
			else
			{
				yield return new WaitForSeconds(1.25f - preHitTime);
			}
					// NONE against a defending target exits the whole loop here, so neither the
					// hit nor the return-to-idle animation plays.
					if (tapResult == QTEResult.NONE)
					{
						if (target.IsDefending)
						{
							TakeEnduranceDamage(caster, target, baseStunTurns, Color.red, 1.25f);
							target.PlayStunningAnimation();
							break;
						}
						else
						{
							stopAfterThis = true;
						}
					}
			
			caster.Animation[attackAnim].speed = 1f;
			yield return new WaitForSeconds(preHitTime);
			
			// Skipped for NONE, so a NONE swing on a non-defending target deals no damage.
			if (tapResult != QTEResult.NONE)
			{
				yield return StartCoroutine(context.Challenge.DoBaseAttack(caster, target, tapResult != QTEResult.FAILED, caster.EntityStats.RollCrit(), caster.BaseAttackDamageType, 1f, false));
			}
			
			
			yield return new WaitForSeconds(postHitTime/2f);
			
			switch (i){
			case 0:
				caster.PlayAttackToIdle1(true, 0.1f);
				break;
			case 1:
				caster.PlayAttackToIdle2(true, 0.1f);
				break;
			}
			
			yield return new WaitForSeconds(postHitTime/2f);
			i++;
			// A hit that killed the target ends the combo.
			if (stopAfterThis || !target.IsAlive)
			{
				break;
			}
		}
		
		yield return new WaitForSeconds(.3f);
	}
}
