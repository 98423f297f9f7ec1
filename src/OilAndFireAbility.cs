/*
 * An enemy attack for the guard leader. A guard-leader caster faces the combat centre, starts the
 * oil spray animation and waits 9.2 seconds; other casters skip straight to the damage. Each
 * entity from GetEntities(true, true) is then hit one after another with a magic base attack at a
 * 0.33 multiplier.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OilAndFireAbility : Ability
{
    protected override IEnumerator CastChain(AbilityContext context)
    {
        UpdatedCombatChallengeEntity_GuardLeader guard = context.NewCaster as UpdatedCombatChallengeEntity_GuardLeader;
        if (guard != null)
        {
            guard.LookAtPoint(context.Challenge.CombatCenterPosition);
            StartCoroutine(guard.PlaySprayOilAnimation());
            yield return new WaitForSeconds(9.2f);
        }
        IEnumerable<UpdatedCombatChallengeEntity> targets = context.Challenge.GetEntities(true, true);
        bool gainSpiritPoint = true;
        foreach (UpdatedCombatChallengeEntity target in targets)
        {
            yield return StartCoroutine(context.Challenge.DoBaseAttack(context.NewCaster, target, false, false, DamageType.MAGIC, 0.33f, gainSpiritPoint, false, true, false, string.Empty, string.Empty, default(Color), false));
            // Only the first attack passes true for the spirit-point flag, so one cast grants it
            // at most once.
            gainSpiritPoint = false;
        }
        yield return new WaitForSeconds(0.5f);
        yield return null;
        base.Finish(context);
        yield break;
    }
}
