/*
 * Plays a power-attack animation, waits 0.6 s and returns to idle. After a further 0.2 s, it
 * petrifies the target if the target is still alive.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TestPetrifyAttack : MeleeAbility
{
	protected override IEnumerator ExecuteAbilityChain(AbilityContext context)
	{
		var caster = context.NewCaster;
		var target = context.NewGetTarget(0);

		caster.PlayAnimation("power attack", false, 0f);
		yield return new WaitForSeconds(0.6f);
		caster.PlayIdleAnimation();

		yield return new WaitForSeconds(0.2f);

		if (target.IsAlive)
		{
			var p = BaseBuff.ApplyBuff<PetrifyAttackBuff>(target, caster);
		}
	}
}
