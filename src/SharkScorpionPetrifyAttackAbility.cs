/*
 * Plays the petrify clip, waits 0.6 s, returns to idle and waits 0.2 s more. It then applies
 * PetrifyAttackBuff to the target, credited to the caster.
 */
using System.Collections;
using UnityEngine;

public class SharkScorpionPetrifyAttackAbility : MeleeAbility
{
    protected override IEnumerator ExecuteAbilityChain(AbilityContext context)
    {
        UpdatedCombatChallengeEntity caster = context.NewCaster;
        UpdatedCombatChallengeEntity target = context.NewGetTarget(0);

        TryPlaySoundEffect();
        caster.PlayAnimation("petrify skill", false, 0f, false, false, PlayMode.StopSameLayer, QueueMode.CompleteOthers);
        yield return new WaitForSeconds(.6f);
        caster.PlayIdleAnimation();
        yield return new WaitForSeconds(.2f);

        // Checked only after the 0.8 s of waits, so a target no longer alive by then gets no buff.
        if (target.IsAlive)
        {
            PetrifyAttackBuff p = BaseBuff.ApplyBuff<PetrifyAttackBuff>(target, caster);
        }
    }
}
