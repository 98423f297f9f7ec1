/*
 * Melee power attack for the small frog with a timed defense. Against a defending target, the
 * attack animation is slowed almost to a stop while the target gets a combo QTE. The QTE's speed
 * grows with the caster's speed lead, and any non-success result makes the target take endurance
 * damage. The final attack does 1.15 times normal damage; the first flag passed to DoBaseAttack is
 * true unless tapResult is FAILED, which is also its value when the target was not defending.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FrogSmallSpecialAbility : MeleeAbility
{
    public string attackAnim = "power attack";

    protected override IEnumerator ExecuteAbilityChain(AbilityContext context)
    {
        UpdatedCombatChallengeEntity target = context.NewGetTarget(0);
        bool defending = target.IsDefending;
        float totalAnimationTime = context.NewCaster.Animation[attackAnim].length;
        context.NewCaster.PlayAnimation(attackAnim, false, 0.1f, false, false, PlayMode.StopSameLayer, QueueMode.PlayNow);
        QTEResult tapResult = QTEResult.FAILED;
        if (defending)
        {
            context.NewCaster.Animation[attackAnim].speed = 0.05f;
            float preHitPercent = 0f;
            preHitPercent = 0.6f;
            float postHitPercent = 1f - preHitPercent;
            float preHitTime = totalAnimationTime * preHitPercent;
            float postHitTime = totalAnimationTime * postHitPercent;
            // The speed lead is clamped to 0-25 before being mapped onto a QTE speed of 1-5, so a
            // caster slower than the target gets the lowest speed.
            int speedDiff = context.NewCaster.EntityStats.Speed - target.EntityStats.Speed;
            speedDiff = Mathf.Clamp(speedDiff, 0, 25);
            float speed = LAHelpers.RemapClamped(speedDiff, 0f, 25f, 1f, 5f);
            target.PlayStunningAnimation();
            QTESkill circle = InstancedMonoBehaviour<QTEHandler>.Instance.CreateQTE(target, 0, "ComboAttack", null, 1, speed);
            yield return new WaitForSeconds(1f);
            // The result is read one second after the QTE starts, without a callback, and whatever
            // it holds then decides the endurance damage and the attack flag.
            tapResult = circle.Result;
            if (circle.Result != QTEResult.SUCCESS)
            {
                TakeEnduranceDamage(context.NewCaster, target, baseStunTurns, true);
            }
            yield return new WaitForSeconds(1f - preHitTime);
            context.NewCaster.Animation[attackAnim].speed = 1f;
            yield return new WaitForSeconds(0.1f);
        }
        // A successful QTE adds half a second before the hit.
        if (tapResult == QTEResult.SUCCESS)
        {
            yield return new WaitForSeconds(0.5f);
        }
        yield return StartCoroutine(context.Challenge.DoBaseAttack(context.NewCaster, target,
            !(tapResult == QTEResult.FAILED), false, DamageType.NORMAL, 1.15f));
        yield return new WaitForSeconds(0.4f);
    }
}
