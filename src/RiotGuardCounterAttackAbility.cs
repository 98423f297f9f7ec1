/*
 * Gives the caster a RiotGuardCounterAttackBuff carrying a counterattack chance and a turn
 * duration. The ability is refused for both players and the AI while that buff is present, so it
 * never stacks or refreshes.
 */
using System.Collections;
using UnityEngine;

public class RiotGuardCounterAttackAbility : Ability
{
    /// <summary>
    /// Kept in 0..1 in the inspector and copied into the buff's ChanceToAttack.
    /// </summary>
    [Range(0, 1)]
    public float chanceToCounterAttack = 0.5f;
    public int turnsCount = 3;

    public override bool NewIsAvailable(UpdatedCombatChallengeEntity caster)
    {
        if (caster.GetBuff<RiotGuardCounterAttackBuff>() != null)
        {
            return false;
        }
        return base.NewIsAvailable(caster);
    }

    public override bool CanAICast(UpdatedCombatChallengeEntity caster)
    {
        if (caster.GetBuff<RiotGuardCounterAttackBuff>() != null)
        {
            return false;
        }
        return base.CanAICast(caster);
    }

    protected override IEnumerator CastChain(AbilityContext context)
    {
        UpdatedCombatChallengeEntity caster = context.NewCaster;
        // ApplyBuff returns the new buff, which is configured right after; the chance and duration
        // come from this component's fields.
        RiotGuardCounterAttackBuff buff = BaseBuff.ApplyBuff<RiotGuardCounterAttackBuff>(caster, caster);
        buff.ChanceToAttack = chanceToCounterAttack;
        buff.Duration = turnsCount;

        yield return null;
        Finish(context);
    }
}
