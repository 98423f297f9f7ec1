/*
 * Golem junior's melee power attack, built like the small frog's. A defending target gets a stun
 * animation and a combo QTE, and the QTE callback records the result and applies endurance damage
 * on any non-success. Against a non-defending target, the coroutine waits the full animation
 * length before the attack. The attack does 1.15 times normal damage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GolemJuniorSpecialAbility : MeleeAbility
{
    public string attackAnim = "power attack";

    protected override IEnumerator ExecuteAbilityChain(AbilityContext context)
    {
        context.NewCaster.PlayAnimation(attackAnim, false, 0.1f, false, false, PlayMode.StopSameLayer, QueueMode.PlayNow);
        UpdatedCombatChallengeEntity target = context.NewGetTarget(0);
        bool defending = target.IsDefending;
        // Speed is set before the length is read; for a defender the 0.05 speed is replaced as
        // soon as the QTE branch runs.
        context.NewCaster.Animation[attackAnim].speed = defending ? 0.05f : 1;
        float totalAnimationTime = context.NewCaster.Animation[attackAnim].length;
        Debug.Log("Golem Jr Head Attack animation length: " + totalAnimationTime);
        float preHitPercent = 0.5f;
        float postHitPercent = 1f - preHitPercent;
        float preHitTime = totalAnimationTime * preHitPercent;
        float postHitTime = totalAnimationTime * postHitPercent;

        int speedDiff = context.NewCaster.EntityStats.Speed - target.EntityStats.Speed;
        speedDiff = Mathf.Clamp(speedDiff, 0, 25);

        if (target.IsDefending)
        {
            target.PlayStunningAnimation();
        }

        QTEResult tapResult = QTEResult.FAILED;
        if (defending)
        {
            // The clamped speed lead of 0-25 is mapped onto 1-5 and drives both the animation
            // speed and the QTE speed.
            float speed = LAHelpers.RemapClamped(speedDiff, 0f, 25f, 1f, 5f);
            context.NewCaster.Animation[attackAnim].speed = speed;
            QTESkill circle = InstancedMonoBehaviour<QTEHandler>.Instance.CreateQTE(target, 0, "ComboAttack", delegate(QTESkill id, QTEResult result)
            {
                // tapResult is captured by the callback, so the attack below sees the result only
                // if the QTE finished during the waits; otherwise it stays FAILED.
                tapResult = result;
                if (result != QTEResult.SUCCESS)
                {
                    TakeEnduranceDamage(context.NewCaster, target, baseStunTurns, true);
                }
            }, 1, speed);
            yield return new WaitForSeconds(1f - preHitTime);
            context.NewCaster.Animation[attackAnim].speed = 1f;
            yield return new WaitForSeconds(postHitTime);
        }
        else
        {
            yield return new WaitForSeconds(totalAnimationTime);
        }
        yield return StartCoroutine(context.Challenge.DoBaseAttack(context.NewCaster, target, 
            (!(tapResult == QTEResult.FAILED)), false, DamageType.NORMAL, 1.15f));
        yield return new WaitForEndOfFrame();
    }
}
