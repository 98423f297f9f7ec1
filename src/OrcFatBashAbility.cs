/*
 * Runs a melee bash whose outcome depends on whether the target is defending. Against a defender,
 * the clip plays at half speed for a short window. The defender also gets a QTE, and any
 * non-failed result applies endurance damage with baseStunTurns and skips the normal attack.
 * Otherwise the challenge's DoBaseAttack resolves the hit.
 */
using System.Collections;
using UnityEngine;
using Random = UnityEngine.Random;

public class OrcFatBashAbility : MeleeAbility
{
    /// <summary>
    /// Used as the clip key for PlayAnimation and for both Animation[] lookups, so it must match
    /// the clip name exactly.
    /// </summary>
    public string attackAnim = "Attack3 (ends in Retreat) (impact on 127 )";

    protected override IEnumerator ExecuteAbilityChain(AbilityContext context)
    {
        context.NewCaster.PlayAnimation(attackAnim, false, 0.1f, false, false, PlayMode.StopSameLayer, QueueMode.CompleteOthers);
        UpdatedCombatChallengeEntity target = context.NewGetTarget(0);
        bool defending = target.IsDefending;
        context.NewCaster.Animation[attackAnim].speed = defending ? 0.5f : 1f;
        float totalAnimationTime = context.NewCaster.Animation[attackAnim].length;
        // Splits the clip at 40%: for a 2 s clip, preHitTime is 0.8 s and postHitTime is 1.2 s.
        float preHitPercent = 0.4f;
        float postHitPercent = 1 - preHitPercent;
        float preHitTime = totalAnimationTime * preHitPercent;
        float postHitTime = totalAnimationTime * postHitPercent;

        // A negative difference clamps to 0. The remap maps 0..25 onto 1..5, so time = 1/speed
        // lies between 0.2 and 1 and the lower clamp raises it to 0.5. For example, a remapped 4
        // gives 0.25, which becomes 0.5.
        int speedDiff = context.NewCaster.EntityStats.Speed - target.EntityStats.Speed;
        speedDiff = Mathf.Clamp(speedDiff, 0, 25);
        float speed = LAHelpers.RemapClamped(speedDiff, 0, 25, 1, 5);
        float time = 1f/speed;
        time = Mathf.Clamp(time, 0.5f, 1.5f);
        if (target.IsDefending)
        {
            target.PlayStunningAnimation();
        }

        QTEResult tapResult = QTEResult.FAILED;
        if (defending)
        {
            // The callback stores the result in tapResult, which later decides whether the base
            // attack still runs.
            QTESkill circle = InstancedMonoBehaviour<QTEHandler>.Instance.CreateQTE(target, 0, "ComboAttack", delegate (QTESkill id, QTEResult result) { tapResult = result; if (result != QTEResult.FAILED) TakeEnduranceDamage(context.NewCaster, target, baseStunTurns); }, 1, speed);
            yield return new WaitForSeconds(time);
            // The half-speed slowdown lasts only for the QTE window; the clip then returns to full
            // speed for the pre-hit wait.
            context.NewCaster.Animation[attackAnim].speed = 1f;
            yield return new WaitForSeconds(preHitTime);//target pre-hit
        }
        // tapResult starts as FAILED, so the base attack also runs if no callback has set it by
        // this point.
        if (!defending || tapResult == QTEResult.FAILED)
        {
            if (!defending) yield return new WaitForSeconds(0.8f);
            yield return StartCoroutine(context.Challenge.DoBaseAttack(context.NewCaster, target));
        }
        yield return new WaitForSeconds(0.3f);
        yield break;
    }
}
