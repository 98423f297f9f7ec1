/*
 * Wraps the standard base attack's movement. A thorned IxvaNix caster plays its thorn-removal
 * animation before either approach path. After the inherited return, thorns are re-applied if
 * HasThorns is still set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base attack for IxvaNix that drops thorns before moving and restores them after returning.
/// </summary>
public class IxvaNixBaseAttackAbility : BaseAttackAbility
{
    protected override IEnumerator MoveToTargetChain(AbilityContext context)
    {
        UpdatedCombatChallengeEntity_IxvaNix ixvanix = (context.NewCaster) as UpdatedCombatChallengeEntity_IxvaNix;
        // Other caster types give null from the as-cast and go straight to the inherited approach.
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

        // The caster is resolved before returning, but HasThorns is read only after the return
        // finishes.
        yield return StartCoroutine(base.MoveToOriginalChain(context));

        if (ixvanix != null && ixvanix.HasThorns)
        {
            yield return StartCoroutine(ixvanix.ApplyThorns());
        }
    }
}
