using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Random = UnityEngine.Random;

public class BowAttack : Ability
{

	protected override IEnumerator CastChain(AbilityContext context)
	{
       
        // Reference to the caster and target in the context
        UpdatedCombatChallengeEntity caster = context.NewCaster;
        UpdatedCombatChallengeEntity target = context.NewGetTarget(0);

        // Get the attack animation on at appropriate time
        string anim = caster.AnimationData.GetAttack1();
        caster.PlayAnimation(anim);
        // Waits until the hit point of the attack clip, measured in seconds.
        float time = caster.AnimationData.Attack1HitPercentage * caster.Animation[anim].length;
        Debug.Log("waiting: " + time);
        yield return new WaitForSeconds(time);

        caster.PlayIdleAnimation(true);

        // Perform the bow attack itself
        yield return StartCoroutine(context.Challenge.DoBaseAttack(context.NewCaster, target, false, false, DamageType.NORMAL));

        // Wait some time
        yield return new WaitForSeconds(0.5f);

		// Finish after the hold, so the next turn cannot start mid-animation.
		Finish(context);
	}
}
