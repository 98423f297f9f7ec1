/*
 * Two-strike combo for the non-monster IxvaNix, each strike gated by a tap prompt. The attack clip
 * is slowed to a near freeze while the prompt runs, then resumes so the hit lands at the clip's
 * hit percentage. A missed tap against a defending target costs the caster endurance and ends the
 * combo. A missed tap otherwise lets the strike play out without damage and stops after it. The
 * second strike multiplies damage, and movement adds thorn removal and re-application.
 */
using System.Collections;
using UnityEngine;

public class IxvaNixHeavyHitAbility : MeleeAbility
{
    /// <summary>
    /// Damage multiplier for the second strike only; the first always uses 1.
    /// </summary>
    public float secondAttackDamageMultiplier = 3f;

    public override string QTE_ID
    {
        get { return GameConsts.TutorialQTEId.ComboAttack.ToString(); }
    }

    public override bool NewIsAvailable(UpdatedCombatChallengeEntity caster)
    {
        // A direct cast throws rather than yielding null for a non-IxvaNix caster, so the null check
        // only covers a null caster.
        UpdatedCombatChallengeEntity_IxvaNix ixvanix = (UpdatedCombatChallengeEntity_IxvaNix)caster;
        if (ixvanix == null)
        {
            return false;
        }
        // The heavy hit is unavailable while IxvaNix is in monster form.
        if (ixvanix.TransformState == UpdatedCombatChallengeEntity_IxvaNix.IxvaNixTransformState.MONSTER)
        {
            return false;
        }
        return base.NewIsAvailable(caster);
    }
    protected override IEnumerator ExecuteAbilityChain(AbilityContext context)
    {
        if (!InstancedMonoBehaviour<QTEHandler>.Instance.HasTutorialBeenShown(QTE_ID))
        {
            InstancedMonoBehaviour<QTEHandler>.Instance.CreateQTETutorial(null, 0, QTE_ID, null, 0, 2f);
            while (InstancedMonoBehaviour<QTEHandler>.Instance.TutorialWindow.hasBeenClosed == false)
            {
                yield return new WaitForSeconds(Time.deltaTime);
            }
            yield return new WaitForSeconds(1f);
        }

        var damageMultiplier = 1f;
        for (var i = 0; i < 2; i++)
        {
            if (i == 1)
            {
                damageMultiplier = secondAttackDamageMultiplier;
            }

            var caster = context.NewCaster;
            var target = context.NewGetTarget(0);
            var attackAnim = string.Empty;
            switch (i)
            {
                case 0:
                    attackAnim = caster.PlayAttackAnimation1();
                    break;
                case 1:
                    attackAnim = caster.PlayAttackAnimation2();
                    break;
            }
            
            // At speed 0.05 the clip barely advances during the prompt window. Example: a 1 s clip
            // with hit percentage 0.4 gives 0.4 s before and 0.6 s after the hit. The wait below
            // is then 0.85 s, followed by 0.4 s at normal speed to reach the hit, 0.3 s, the
            // to-idle clip, and another 0.3 s.
            caster.Animation[attackAnim].speed = 0.05f;
            var totalAnimationTime = caster.Animation[attackAnim].length;
            var preHitPercent = 0f;
            preHitPercent = i == 0 ? caster.AnimationData.Attack1HitPercentage : caster.AnimationData.Attack2HitPercentage;
            var postHitPercent = 1f - preHitPercent;
            var preHitTime = totalAnimationTime * preHitPercent;
            var postHitTime = totalAnimationTime * postHitPercent;

            // Only a target faster than the caster raises this value. The difference is clamped to
            // 0–30, so the result ranges from 1 to 2; a target 15 faster gives 1.5, passed as
            // CreateQTE's last argument.
            var speedDiff = target.EntityStats.Speed - caster.EntityStats.Speed;
            speedDiff = Mathf.Clamp(speedDiff, 0, 30);
            var speed = 1f + 1f * (speedDiff / 30f);
            Debug.Log("speed: " + speed + " diff: " + speedDiff);

            var stopAfterThis = false;
            var tapResult = QTEResult.FAILED;
            // The callback stores the prompt result. If it has not fired by the time the wait
            // ends, tapResult is still its initial FAILED.
            var circle = InstancedMonoBehaviour<QTEHandler>.Instance.CreateQTE(target, 0, GameConsts.TutorialQTEId.ComboAttack.ToString(), delegate(QTESkill id, QTEResult result)
            {
                tapResult = result;
            }, 1, speed);

            yield return new WaitForSeconds(1.25f - preHitTime);
            if (tapResult == QTEResult.FAILED)
            {
                // A defending target turns a missed tap into endurance loss and a stun animation,
                // and break ends the combo before this strike's hit timing.
                if (target.IsDefending)
                {
                    TakeEnduranceDamage(caster, target, baseStunTurns, Color.red, 1.25f);
                    target.PlayStunningAnimation();
                    break;
                }
                stopAfterThis = true;
            }

            caster.Animation[attackAnim].speed = 1f;
            yield return new WaitForSeconds(preHitTime);
            if (tapResult != QTEResult.FAILED)
            {
                yield return StartCoroutine(context.Challenge.DoBaseAttack(caster, target, tapResult != QTEResult.FAILED, caster.EntityStats.RollCrit(), caster.BaseAttackDamageType, damageMultiplier, !context.NewCaster.OnPlayerTeam));
            }
            yield return new WaitForSeconds(postHitTime/2);


            switch (i)
            {
                case 0:
                    caster.PlayAttackToIdle1();
                    break;
                case 1:
                    caster.PlayAttackToIdle2();
                    break;
            }
            yield return new WaitForSeconds(postHitTime / 2);

            // The loop also ends once the target is dead, so a kill on the first strike skips the
            // second.
            if (stopAfterThis || !target.IsAlive)
            {
                break;
            }
        }

        yield return new WaitForSeconds(1f);
    }
    protected override IEnumerator MoveToTargetChain(AbilityContext context)
    {
        UpdatedCombatChallengeEntity_IxvaNix ixvanix = (context.NewCaster) as UpdatedCombatChallengeEntity_IxvaNix;
        if (ixvanix != null && ixvanix.HasThorns)
        {
            yield return StartCoroutine(ixvanix.PlayRemoveThornsAnimation());
        }

        yield return StartCoroutine(base.MoveToTargetChain(context));
    }
    protected override IEnumerator MoveToProtectedTargetChain(AbilityContext context)
    {
        UpdatedCombatChallengeEntity_IxvaNix ixvanix = (context.NewCaster) as UpdatedCombatChallengeEntity_IxvaNix;
        if (ixvanix != null && ixvanix.HasThorns)
        {
            yield return StartCoroutine(ixvanix.PlayRemoveThornsAnimation());
        }

        yield return StartCoroutine(base.MoveToProtectedTargetChain(context));
    }
    protected override IEnumerator MoveToOriginalChain(AbilityContext context)
    {
        UpdatedCombatChallengeEntity_IxvaNix ixvanix = (context.NewCaster) as UpdatedCombatChallengeEntity_IxvaNix;

        yield return StartCoroutine(base.MoveToOriginalChain(context));

        if (ixvanix != null && ixvanix.HasThorns)
        {
            yield return StartCoroutine(ixvanix.ApplyThorns());
        }
    }
}
