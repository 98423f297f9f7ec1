/*
 * Three-hit combo for an UpdatedCombatChallengeEntity_Mya caster, giving the target a ComboAttack
 * quick-time event on every swing. Swing timing and the third swing's clips depend on whether the
 * axe is summoned: the hit lands 1.4 seconds after the swing starts with the axe and 1.25 without.
 * A NONE result against a defending target applies endurance damage and ends the combo at once.
 * Against any other target, NONE skips that hit and ends the combo after the swing. A kill also
 * ends it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

public class ComboAttackMyaAbility : MeleeAbility
{
	protected override IEnumerator ExecuteAbilityChain(AbilityContext context)
	{
		UpdatedCombatChallengeEntity caster;
		UpdatedCombatChallengeEntity target;
		
		string attackAnim;
		int i = 0;
		QTEResult tapResult;
		while (i < 3) {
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
			case 2:
				// The third swing picks its clip by name from the axe state and plays it directly.
				attackAnim = (caster as UpdatedCombatChallengeEntity_Mya).HasAxeSummoned() ? "_1Attack3" : "Attack3";
				Debug.Log("3 : " + attackAnim);
				caster.PlayAnimation(attackAnim);
				break;
			}
			Debug.Log(attackAnim);
			caster.Animation[attackAnim].speed = .05f;
			
			float totalAnimationTime = caster.Animation[attackAnim].length;
			float preHitPercent = 0f;
			// The second and third swings both use the second attack's hit percentage.
			preHitPercent = i == 0?caster.AnimationData.Attack1HitPercentage:caster.AnimationData.Attack2HitPercentage;
			float postHitPercent = 1f - preHitPercent;
			float preHitTime = totalAnimationTime * preHitPercent;
			float postHitTime = totalAnimationTime * postHitPercent;
			
			int speedDiff = target.EntityStats.Speed - caster.EntityStats.Speed;
			
			speedDiff = Mathf.Clamp(speedDiff, 0, 30);
			// The speed difference, clamped to 0..30, maps to a QTE speed of 1 to 2: a target 30
			// or more faster gets 2.
			float speed = 1f + 1f * (float)((float)speedDiff / 30.0f);
			
			Debug.Log("speed: " + speed + " diff: " + speedDiff);
			
			bool stopAfterThis = false;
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
					if (tapResult == QTEResult.NONE)
					{
						if (target.IsDefending)
						{
							TakeEnduranceDamage(caster, target, baseStunTurns, Color.red, 1.25f);
							target.PlayStunningAnimation();
							// Leaves the loop before the hit, so a defending target that drew NONE
							// gets no base attack from this swing.
							break;
						}
						else
						{
							stopAfterThis = true;
						}
					}
			
			caster.Animation[attackAnim].speed = 1f;
			yield return new WaitForSeconds(preHitTime);
			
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
			case 2:
				// The return-to-idle for the third swing follows the same axe choice as its attack
				// clip.
				string Anim = (caster as UpdatedCombatChallengeEntity_Mya).HasAxeSummoned() ? "_1AttackToIdle3" : "AttackToIdle3";
				caster.PlayAnimation(Anim);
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
