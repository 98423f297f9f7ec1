/*
 * Strikes one target with the caster's power-attack animation at a 1.15 damage multiplier. Against
 * a defending target the swing nearly freezes while a ComboAttack tap circle runs on that target.
 * The QTE callback stores the tap result and, on any result but FAILED, applies endurance damage.
 * The swing then resumes and the hit lands.
 */
using System;
using System.Collections;
using UnityEngine;
using Random = UnityEngine.Random;

public class BugLongSpecialAbility : MeleeAbility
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
        preHitPercent = 0.6f;
        float postHitPercent = 1f - preHitPercent;
        // PreHitTime is 60% of the clip: a 1.5 s clip gives 0.9 s, so the defending branch waits
        // 0.1 s frozen, then 0.9 s at full speed.
        float preHitTime = totalAnimationTime * preHitPercent;
        float postHitTime = totalAnimationTime * postHitPercent;

        int speedDiff = context.NewCaster.EntityStats.Speed - target.EntityStats.Speed;
        speedDiff = Mathf.Clamp(speedDiff, 0, 25);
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
            yield return new WaitForSeconds(preHitTime);
        }

        // tapResult is still FAILED unless the callback has already run, as it always is for a
        // target that was not defending.
        yield return StartCoroutine(context.Challenge.DoBaseAttack(context.NewCaster, target, tapResult != QTEResult.FAILED, false, DamageType.NORMAL, 1.15f));
        yield return null;
    }
}
