/*
 * Hits every entity on the player side in turn with a normal base attack at full multiplier, one
 * second after the cleave animation starts. Each attack completes before the next begins. Only the
 * first attack can gain spirit.
 */
using Prilatix.SoundClip;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DorcCleaveAbility : MeleeAbility
{
	protected override IEnumerator ExecuteAbilityChain(AbilityContext context)
	{
		bool gainSpirit = true;
		context.NewCaster.PlayAnimation("Special Attack Cleave");

		var targets = context.Challenge.GetEntities(onlyPlayerSide: true);

		yield return new WaitForSeconds(1.0f);

		foreach (UpdatedCombatChallengeEntity target in targets)
		{
			yield return StartCoroutine(context.Challenge.DoBaseAttack(context.NewCaster, target, false, false, DamageType.NORMAL, 1.0f, gainSpirit));
			gainSpirit = false;
		}

		yield return new WaitForSeconds(0.6f);
	}
}
