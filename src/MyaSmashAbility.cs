/*
 * A melee smash that is available only while a Mya caster has her axe summoned. CastChain moves to
 * the first target, taking the protected-target route when CanBeProtected is set and that target
 * is protected, then runs ExecuteAbilityChain, walks back and finishes. ExecuteAbilityChain shows
 * its tutorial once, holds the attack animation near its hit frame while a QTE runs, and then
 * deals a base attack scaled by the level multiplier and the QTE potency. A defending target that
 * loses its defend roll is also stunned, unless the QTE failed.
 */
using System;
using System.Collections;
using UnityEngine;

public class MyaSmashAbility : MeleeAbility
{
    [Serializable]
    public class MyaSmashAbilityLevel : AbilityLevel
    {
        /// <summary>
        /// Base damage factor for this level; it is multiplied by the QTE potency before being
        /// passed to DoBaseAttack.
        /// </summary>
        public float damageMultiplier = 2f;
    }

    public MyaSmashAbilityLevel[] levels;
    public override string QTE_ID
    {
        get
        {
            return "Smash";
        }
    }
    public override AbilityLevel[] Levels
    {
        get
        {
            return this.levels;
        }
    }
    public override bool NewIsAvailable(UpdatedCombatChallengeEntity caster)
    {
        // A null caster makes the method return false.
        UpdatedCombatChallengeEntity_Mya updatedCombatChallengeEntity_Mya = (UpdatedCombatChallengeEntity_Mya)caster;
        return updatedCombatChallengeEntity_Mya != null && updatedCombatChallengeEntity_Mya.HasAxeSummoned();
    }
    protected override IEnumerator CastChain(AbilityContext context)
    {
        context.OriginPoint = context.NewCaster.transform.position;
        if (this.CanBeProtected && context.NewGetTarget(0).IsProtected)
        {
            yield return StartCoroutine(MoveToProtectedTargetChain(context));
        }
        else
        {
            yield return StartCoroutine(MoveToTargetChain(context));
        }
        yield return StartCoroutine(ExecuteAbilityChain(context));
        yield return StartCoroutine(MoveToOriginalChain(context));
        Finish(context);
    }
    protected override IEnumerator ExecuteAbilityChain(AbilityContext context)
    {
        UpdatedCombatChallengeEntity_Mya caster = context.NewCaster as UpdatedCombatChallengeEntity_Mya;
        UpdatedCombatChallengeEntity target = context.NewGetTarget(0);
        // Casters that are not Mya fall back to the base melee execution and get no QTE.
        if (caster == null)
        {
            yield return base.ExecuteAbilityChain(context);
            yield break;
        }
        if (!QTEHandler.Instance.HasTutorialBeenShown(this.QTE_ID))
        {
            QTESkill qteTut = QTEHandler.Instance.CreateQTETutorial(null, 0, this.QTE_ID, null, 0, 2f);
            // Waits on the shared tutorial window, not on the returned tutorial QTE.
            while (!QTEHandler.Instance.TutorialWindow.hasBeenClosed)
            {
                yield return new WaitForSeconds(Time.deltaTime);
            }
            yield return new WaitForSeconds(1f);
        }
        string attackAnim = caster.PlayAttackAnimation1(false, 0f);
        float totalAnimationTime = caster.Animation[attackAnim].length;
        // Splits the clip length at the hit point; with a 2 s clip and a hit percentage of 0.4,
        // preHitTime is 0.8 s and postHitTime is 1.2 s.
        float preHitPercent = 0f + caster.AnimationData.Attack1HitPercentage;
        float postHitPercent = 1f - preHitPercent;
        float preHitTime = totalAnimationTime * preHitPercent;
        float postHitTime = totalAnimationTime * postHitPercent;
        yield return new WaitForSeconds(preHitTime);
        // Nearly freezes the swing at its hit frame while the QTE runs; the speed is set back to 1
        // after the QTE and the optional effect.
        caster.Animation[attackAnim].speed = 0.05f;
        // A faster target makes a faster QTE; slower targets clamp to 0. A difference of 15 remaps
        // from the 0–25 range onto 2–5, which gives 3.8.
        int speedDiff = target.EntityStats.Speed - caster.EntityStats.Speed;
        Debug.Log(" diff: " + speedDiff);
        speedDiff = Mathf.Clamp(speedDiff, 0, 30);
        float speed = LAHelpers.RemapClamped((float)speedDiff, 0f, 25f, 2f, 5f);
        // The stun outcome is rolled once, before the QTE, from the target's defending state at
        // that moment.
        bool willBeStunned = target.IsDefending && MeleeAbility.CheckAISuccessDefendRoll();
        QTESkill qte = QTEHandler.Instance.CreateQTE(target, 0, "Smash", null, 1, speed);
        while (qte.IsRunning)
        {
            yield return new WaitForEndOfFrame();
        }
        if (InstancedMonoBehaviour<AbilityData>.Instance.smashEffect != null)
        {
            UnityEngine.Object gameObject = UnityEngine.Object.Instantiate(InstancedMonoBehaviour<AbilityData>.Instance.smashEffect, caster.transform.position, caster.transform.rotation);
            UnityEngine.Object.Destroy(gameObject, 1.5f);
            yield return new WaitForSeconds(0.5f);
        }
        caster.Animation[attackAnim].speed = 1f;
        yield return new WaitForSeconds(0.1f);
        // A full success counts as 1; any other result uses the partial success percentage, so 0.6
        // with a level multiplier of 2 gives 1.2.
        float potency = (qte.Result == QTEResult.SUCCESS) ? 1f : qte.SuccessPercentage;
        MyaSmashAbility.MyaSmashAbilityLevel level = this.levels[this.CurrentLevelIndex];
        float damageMultiplier = level.damageMultiplier;
        // The hit flag is true unless the QTE failed, and the crit is rolled twice so that either
        // roll can succeed.
        yield return StartCoroutine(context.Challenge.DoBaseAttack(caster, target, qte.Result != QTEResult.FAILED, caster.EntityStats.RollCrit() || caster.EntityStats.RollCrit(), caster.BaseAttackDamageType, damageMultiplier * potency, false, false, false, false, string.Empty, string.Empty, default(Color), false));
        if (willBeStunned && qte.Result != QTEResult.FAILED)
        {
            this.TakeEnduranceDamage(caster, target, this.baseStunTurns, Color.red, 1.25f, true);
            target.PlayStunningAnimation();
        }
        // Lets the rest of the attack clip play before the caster returns to idle.
        yield return new WaitForSeconds(postHitTime);
        caster.PlayAttackToIdle1(true, 0.1f);
        yield break;
    }
    protected virtual void OnAttackExecuted(AbilityContext context, bool hit = true)
    {
    }
}
