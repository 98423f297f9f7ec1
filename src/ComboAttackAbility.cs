/*
 * Two-hit combo built on the ComboAttack quick-time event, which is shown once as a tutorial
 * before first use. Each swing gives the target a QTE whose speed grows with how much faster the
 * target is. The swing is held at 0.05 speed so the hit lands 1.25 seconds after it began, and
 * then the result is resolved. NONE on a defending target applies endurance damage and ends the
 * combo without a hit; NONE otherwise skips the hit and ends after this swing; anything else lands
 * a hit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

public class ComboAttackAbility : MeleeAbility
{
	public override string QTE_ID
	{
		get
		{
			return "ComboAttack";
		}
	}

	protected override IEnumerator ExecuteAbilityChain(AbilityContext context)
	{
		if (!InstancedMonoBehaviour<QTEHandler>.Instance.HasTutorialBeenShown(QTE_ID))
		{
			QTESkill qteTut = InstancedMonoBehaviour<QTEHandler>.Instance.CreateQTETutorial(null, 0, QTE_ID, null, 0, 2f);
			while (!InstancedMonoBehaviour<QTEHandler>.Instance.TutorialWindow.hasBeenClosed)
			{
				// Polls the tutorial window roughly once per frame until it is closed.
				yield return new WaitForSeconds(Time.deltaTime);
			}
			yield return new WaitForSeconds(1f);
		}

		UpdatedCombatChallengeEntity caster;
		UpdatedCombatChallengeEntity target;
		
		string attackAnim;
		int i = 0;
		QTEResult tapResult;
		while (i < 2) {
			caster = context.NewCaster;
			target = context.NewGetTarget(0);
						
			attackAnim = "";
			switch (i){
			case 0:
				attackAnim = caster.PlayAttackAnimation1(false, 0f);
				break;
			case 1:
				attackAnim = caster.PlayAttackAnimation2(false, 0f);
				break;
			}
			caster.Animation[attackAnim].speed = .05f;

			float totalAnimationTime = caster.Animation[attackAnim].length;
			float preHitPercent = 0f;
			preHitPercent = i == 0?caster.AnimationData.Attack1HitPercentage:caster.AnimationData.Attack2HitPercentage;
			float postHitPercent = 1f - preHitPercent;
			float preHitTime = totalAnimationTime * preHitPercent;
			float postHitTime = totalAnimationTime * postHitPercent;
			
			int speedDiff = target.EntityStats.Speed - caster.EntityStats.Speed;
			
			speedDiff = Mathf.Clamp(speedDiff, 0, 30);
			// The difference, clamped to 0..30, gives a QTE speed of 1 to 2. A target 6 slower
			// than the caster gets 1.
			float speed = 1f + 1f * (float)((float)speedDiff / 30.0f);
			
			Debug.Log("speed: " + speed + " diff: " + speedDiff);
			
			bool stopAfterThis = false;
			tapResult = QTEResult.FAILED;
			QTESkill circle = InstancedMonoBehaviour<QTEHandler>.Instance.CreateQTE(target, 0, "ComboAttack", delegate(QTESkill id, QTEResult result)
			{
			    tapResult = result;
			}, 1, speed);
			
			yield return new WaitForSeconds(1.25f - preHitTime);
			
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
			
			if (tapResult != QTEResult.NONE)
			{
				// Passes a critical roll and the caster's own damage type. The last argument is
				// true only for a caster off the player team.
				yield return StartCoroutine(context.Challenge.DoBaseAttack(caster, target, tapResult != QTEResult.FAILED, caster.EntityStats.RollCrit(), caster.BaseAttackDamageType, 1f, !context.NewCaster.OnPlayerTeam));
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
			// A kill or the flagged NONE result ends the combo, but only after the return-to-idle
			// animation has played.
			if (stopAfterThis || !target.IsAlive) break;
			i++;
		}
		
		yield return new WaitForSeconds(1f);
	}
}
