/*
 * Axe whirlwind for the Mya entity type that hits every entity returned by GetEntities(false,
 * true). The animation plays for 0.4 seconds and is then held at speed 0.05 while a ComboAttack
 * QTE runs on the first context target. That QTE is faster the more the target outspeeds the
 * caster. After fixed waits the clip resumes and each entity takes a light base attack: at
 * damageMultiplier when tapResult is not FAILED at that moment, or 1 otherwise.
 */
using System.Collections.Generic;
using U = UnityEngine;

public class SpellWhirlwindMyaAbility : MeleeAbility
{
    public float damageMultiplier = 1.2f;
    
    public override bool NewIsAvailable(UpdatedCombatChallengeEntity caster)
    {
        UpdatedCombatChallengeEntity_Mya updatedCombatChallengeEntity_Mya = caster as UpdatedCombatChallengeEntity_Mya;
        if (updatedCombatChallengeEntity_Mya && updatedCombatChallengeEntity_Mya.HasAxeSummoned())
        {
            return true;
        }
        return false;
    }
    
    protected override System.Collections.IEnumerator ExecuteAbilityChain(AbilityContext context)
    {
        UpdatedCombatChallengeEntity target = context.NewGetTarget(0);
        IEnumerable<UpdatedCombatChallengeEntity> targets = context.Challenge.GetEntities(false, true);
        UpdatedCombatChallengeEntity caster = context.NewCaster;
        caster.PlayAnimation("SpellWhirlwind", false, 0f, false, false, U.PlayMode.StopSameLayer, U.QueueMode.CompleteOthers);
        yield return new U.WaitForSeconds(0.4f);
        caster.Animation["SpellWhirlwind"].speed = 0.05f;
        float totalAnimationTime = caster.Animation["SpellWhirlwind"].length;
        float preHitPercent = 0f;
        preHitPercent = 0.4f;
        float postHitPercent = 1f - preHitPercent;
        float preHitTime = totalAnimationTime * preHitPercent;
        float postHitTime = totalAnimationTime * postHitPercent;
        // The target's speed lead is clamped to 0..30 and remapped from 0..25 onto a QTE speed of
        // 1..5, so leads from 25 to 30 all give 5.
        int speedDiff = target.EntityStats.Speed - caster.EntityStats.Speed;
        speedDiff = U.Mathf.Clamp(speedDiff, 0, 30);
        float speed = LAHelpers.RemapClamped(speedDiff, 0f, 25f, 1f, 5f);
        QTEResult tapResult = QTEResult.FAILED;
        QTESkill circle = InstancedMonoBehaviour<QTEHandler>.Instance.CreateQTE(target, 0, "ComboAttack", delegate (QTESkill id, QTEResult result)
        {
            tapResult = result;
        }, 1, speed);
        // These are fixed waits, not a loop on IsRunning: in total 1.5 seconds minus the pre-hit
        // time (40% of the clip length), and tapResult is read as the callback has left it by
        // then.
        yield return new U.WaitForSeconds(0.5f);
        yield return new U.WaitForSeconds(1f - preHitTime);
        caster.Animation["SpellWhirlwind"].speed = 1f;
        // e.g. a non-failed result with the default 1.2 gives 1.2 on every hit, while FAILED or no
        // result yet gives 1.
        float multiplier = tapResult == QTEResult.FAILED ? 1f : damageMultiplier;
        foreach (UpdatedCombatChallengeEntity combatChallengeEntity in targets)
        {
            yield return StartCoroutine(context.Challenge.DoBaseAttack(caster, combatChallengeEntity, tapResult != QTEResult.FAILED, false, DamageType.LIGHT, multiplier, false, false, false, false, string.Empty, string.Empty, default(U.Color), false));
        }
        // Waits the clip length minus the first 0.4 seconds before returning the caster to idle.
        yield return new U.WaitForSeconds(caster.Animation["SpellWhirlwind"].length - 0.4f);
        caster.PlayIdleAnimation(true, false, 0.1f, false, U.PlayMode.StopSameLayer, U.QueueMode.CompleteOthers);
        yield return new U.WaitForSeconds(0.2f);
    }
}
