/*
 * Melee attack for the monster IxvaNix that detours through the combat centre. It runs there
 * before the usual approach and strikes once, with a stun animation on a defending target. On the
 * way back it jumps to the centre before the inherited return, then faces the centre.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

public class IxvaNixMonsterAttackTeamMateAbility : MeleeAbility
{
    public override bool CanAICast(UpdatedCombatChallengeEntity caster)
    {
        // The AI may cast it only when GetEntities(true, true) yields more than one entity.
        if (caster.Challenge.GetEntities(true, true).ToList().Count > 1)
            return true;
        return false;
    }
    protected override IEnumerator MoveToTargetChain(AbilityContext context)
    {
        UpdatedCombatChallengeEntity caster = context.NewCaster;

        yield return StartCoroutine(caster.RunTo(caster.Challenge.CombatCenterPosition, 3f, 0f));

        yield return StartCoroutine(base.MoveToTargetChain(context));
    }
    protected override IEnumerator MoveToOriginalChain(AbilityContext context)
    {
        UpdatedCombatChallengeEntity caster = context.NewCaster;

        yield return StartCoroutine(caster.JumpToPoint(caster.Challenge.CombatCenterPosition, 3f, 0f));

        yield return StartCoroutine(base.MoveToOriginalChain(context));
        caster.LookAtPoint(caster.Challenge.CombatCenterPosition);
    }
    protected override IEnumerator ExecuteAbilityChain(AbilityContext context)
    {
        UpdatedCombatChallengeEntity caster = context.NewCaster;
        UpdatedCombatChallengeEntity target = context.NewGetTarget(0);

        var attackAnim = caster.PlayAttackAnimation1();

        // Damage lands halfway through the attack clip, and the second half is waited out before
        // AttackFinished. The defending target's stun animation is visual only, with no endurance
        // loss here.
        yield return new WaitForSeconds(caster.Animation[attackAnim].length * .5f);

        if (target.IsDefending)
        {
            target.PlayStunningAnimation();
        }

        yield return StartCoroutine(context.Challenge.DoBaseAttack(caster, target, true, caster.EntityStats.RollCrit(), caster.BaseAttackDamageType, 1f, true));
        yield return new WaitForSeconds(caster.Animation[attackAnim].length * .5f);
        caster.AttackFinished();

        yield return new WaitForSeconds(1f);
        caster.PlayIdleAnimation();
    }
}
