/*
 * Turns the frog toward the first target and plays its tongue attack followed by idle. After half
 * a second it plays sound 0 and runs a full-strength normal attack, then finishes.
 */
using System.Collections;
using UnityEngine;

public class FrogBigTongueAbility : Ability
{
    public string attackAnim = "special attack 2";

    protected override IEnumerator CastChain(AbilityContext context)
    {
        UpdatedCombatChallengeEntity caster = context.NewCaster;
        UpdatedCombatChallengeEntity target = context.NewGetTarget(0);
        caster.LookAtPointSmooth(target.transform.position);
        caster.PlayAnimation(attackAnim, false, 0.1f, false, false, PlayMode.StopSameLayer, QueueMode.PlayNow);
        caster.PlayIdleAnimation(true, true);
        yield return new WaitForSeconds(0.5f);
        TryPlaySoundEffect(0);
        yield return StartCoroutine(context.Challenge.DoBaseAttack(context.NewCaster, target, false,
            false, DamageType.NORMAL, 1f, true, false, false));
        yield return new WaitForSeconds(0.3f);

        Finish(context);
    }
}
