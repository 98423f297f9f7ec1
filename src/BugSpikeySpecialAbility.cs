/*
 * Plays the caster's power-attack animation and hits one target at a 1.15 damage multiplier, with
 * the hit placed 40% into the clip. When the target defends, the swing runs at 0.05 speed during a
 * ComboAttack tap circle, then resumes. A result other than FAILED triggers endurance damage for
 * baseStunTurns and is passed to DoBaseAttack as the tap flag.
 */
using System;
using System.Collections;
using UnityEngine;
using Random = UnityEngine.Random;

public class BugSpikeySpecialAbility : MeleeAbility
{
    public string attackAnim = "power attack";

	protected override IEnumerator ExecuteAbilityChain(AbilityContext context)
    {
        context.NewCaster.PlayAnimation(attackAnim, false, 0.1f);
        UpdatedCombatChallengeEntity target = context.NewGetTarget(0);
        bool defending = target.IsDefending;
        context.NewCaster.Animation[attackAnim].speed = (defending ? 0.05f : 1f);

        float totalAnimationTime = context.NewCaster.Animation[attackAnim].length;
        float preHitPercent = 0;
        preHitPercent = 0.4f;
        float postHitPercent = 1f - preHitPercent;
        float preHitTime = totalAnimationTime * preHitPercent;
        float postHitTime = totalAnimationTime * postHitPercent;

        int speedDiff = context.NewCaster.EntityStats.Speed - target.EntityStats.Speed;
        speedDiff = Mathf.Clamp(speedDiff, 0, 25);
        // Only a faster caster raises the circle speed: speed 30 against 20 gives 10, while any
        // slower caster clamps to 0, the bottom of the remapped range.
        float speed = LAHelpers.RemapClamped(speedDiff, 0, 25, 1.0f, 5.0f);

        if (target.IsDefending)
        {
            target.PlayStunningAnimation();
        }

        QTEResult tapResult = QTEResult.FAILED;
        if (defending)
        {
            QTESkill circle = QTEHandler.Instance.CreateQTE(target, 0, "ComboAttack", delegate (QTESkill id, QTEResult result)
            {
                tapResult = result;
                if (result != QTEResult.FAILED)
                {
                    TakeEnduranceDamage(context.NewCaster, target, baseStunTurns, true);
                }
            }, 1, speed);

            // we wait before the attack effectively hits
            yield return new WaitForSeconds(1f - preHitTime);
            context.NewCaster.Animation[attackAnim].speed = 1f;
            // With a 2 s clip, preHitTime is 0.8 s, so the first wait is 0.2 s and both waits
            // total 1 s.
            yield return new WaitForSeconds(preHitTime);
        }

        yield return StartCoroutine(context.Challenge.DoBaseAttack(context.NewCaster, target, tapResult != QTEResult.FAILED, false, DamageType.NORMAL, 1.15f));
        yield return null;
    }
}
