/*
 * Melee special attack like the armadillo's, but the QTE result is read from the circle after a
 * fixed 0.8 s rather than through a callback. Endurance damage is applied on a non-zero result. A
 * long extra pause is added when the result is QTEResult's zero value, before DoBaseAttack
 * resolves the hit.
 */
using UnityEngine;
using System.Collections;

public class ArmorHulkSpecialAbility : MeleeAbility
{
	public string attackAnim = "power attack to withdraw";

	protected override IEnumerator ExecuteAbilityChain(AbilityContext context)
	{
		UpdatedCombatChallengeEntity target = context.NewGetTarget(0);
		bool defending = target.IsDefending;
		QTEResult tapResult = QTEResult.FAILED;
		float totalAnimationTime = context.NewCaster.Animation[attackAnim].length;
		context.NewCaster.PlayAnimation(attackAnim, false);
		if (defending)
		{
			context.NewCaster.Animation[attackAnim].speed = 0.05f;
			float preHitPercent = 0f;
			preHitPercent = 0.6f;
			float postHitPercent = 1f - preHitPercent;
			float preHitTime = totalAnimationTime * preHitPercent;
			float postHitTime = totalAnimationTime * postHitPercent;
			int speedDiff = context.NewCaster.EntityStats.Speed - target.EntityStats.Speed;
			speedDiff = Mathf.Clamp(speedDiff, 0, 25);
			float speed = LAHelpers.RemapClamped(speedDiff, 0f, 25f, 1f, 5f);
			target.PlayStunningAnimation();
			QTESkill circle = InstancedMonoBehaviour<QTEHandler>.Instance.CreateQTE(target, 0, "ComboAttack", null, 1, speed);
			yield return new WaitForSeconds(0.8f);
			// Reads whatever result the circle holds after 0.8 s, whether or not it has finished.
			tapResult = circle.Result;
			Debug.Log("Tap circle result : " + tapResult);
			if (tapResult != 0)
			{
				Debug.Log("Take endurance damage !");
				TakeEnduranceDamage(context.NewCaster, target, baseStunTurns);
			}
			yield return new WaitForSeconds(1f - preHitTime);
			context.NewCaster.Animation[attackAnim].speed = 1f;
			yield return new WaitForSeconds(0.1f);
		}
		// Adds a 2.6 s pause before the attack whenever tapResult is QTEResult's zero value.
		if (tapResult == 0)
		{
			yield return new WaitForSeconds(2.6f);
		}
		yield return StartCoroutine(context.Challenge.DoBaseAttack(context.NewCaster, target, tapResult != QTEResult.FAILED, false, DamageType.NORMAL, 1.35f, true));
		yield return new WaitForSeconds(0.3f);
	}
}
