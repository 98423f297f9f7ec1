/*
 * Runs a melee special attack as a coroutine. It plays the attack animation, and when the target
 * is defending it nearly freezes the swing, plays the target's stunning animation and opens a
 * ComboAttack QTE on the target; the QTE is faster the more the caster outspeeds the target. A
 * result other than FAILED deals endurance damage from the QTE callback and is passed to
 * DoBaseAttack as its first flag. The base attack runs with a 1.35 multiplier whether or not a QTE
 * was made.
 */
using System.Collections.Generic;

using U = UnityEngine;

public class SharkSpiderSpecialAbility : MeleeAbility
{
    public string attackAnim = "special attack";
    
    protected override System.Collections.IEnumerator ExecuteAbilityChain(AbilityContext context)
    {
        context.NewCaster.PlayAnimation(attackAnim, false, 0.1f, false, false, U.PlayMode.StopSameLayer, U.QueueMode.CompleteOthers);
        UpdatedCombatChallengeEntity target = context.NewGetTarget(0);
        bool defending = target.IsDefending;
        // Speed 0.05 holds the swing almost still while a defending target's QTE runs; it is set
        // back to 1 after the first wait below.
        context.NewCaster.Animation[attackAnim].speed = defending ? 0.05f : 1f;
        float totalAnimationTime = context.NewCaster.Animation[attackAnim].length;
        float preHitPercent = 0f;
        preHitPercent = 0.6f;
        float postHitPercent = 1f - preHitPercent;
        float preHitTime = totalAnimationTime * preHitPercent;
        float postHitTime = totalAnimationTime * postHitPercent;
        // The caster's speed lead is clamped to 0..25 and remapped onto a QTE speed of 1..5, so a
        // lead of 0 or less gives 1 and a lead of 25 or more gives 5.
        int speedDiff = context.NewCaster.EntityStats.Speed - target.EntityStats.Speed;
        speedDiff = U.Mathf.Clamp(speedDiff, 0, 25);
        float speed = LAHelpers.RemapClamped(speedDiff, 0f, 25f, 1f, 5f);
        if (target.IsDefending)
        {
            target.PlayStunningAnimation();
        }
        QTEResult tapResult = QTEResult.FAILED;
        if (defending)
        {
            QTESkill circle = InstancedMonoBehaviour<QTEHandler>.Instance.CreateQTE(target, 0, "ComboAttack", delegate (QTESkill id, QTEResult result)
            {
                tapResult = result;
                if (result != QTEResult.FAILED)
                {
                    TakeEnduranceDamage(context.NewCaster, target, baseStunTurns, true);
                }
            }, 1, speed);
            // Waits 1 second minus the pre-hit time, restores normal speed, then waits the pre-hit
            // share (60% of the clip length) so the base attack starts after that part of the
            // swing.
            yield return new U.WaitForSeconds(1f - preHitTime);
            context.NewCaster.Animation[attackAnim].speed = 1f;
            yield return new U.WaitForSeconds(preHitTime);
        }
        // tapResult stays FAILED when the target was not defending, because no QTE was created in
        // that case.
        yield return StartCoroutine(context.Challenge.DoBaseAttack(context.NewCaster, target, tapResult != QTEResult.FAILED, false, DamageType.NORMAL, 1.35f, true, false, false, false, string.Empty, string.Empty, default(U.Color), false));
        yield return new U.WaitForEndOfFrame();
    }
}
