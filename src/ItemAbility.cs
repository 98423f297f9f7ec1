/*
 * Ability wrapper for item use: the context carries the item, and target checks combine the
 * ability's rule with the item's ExtraValidation. Casting starts the item's own chain, then
 * reports use to the ChallengeObserver.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ItemAbility : Ability
{
    public List<GameObject> ParticleEffects;
    public override AbilityContext GetContext(UpdatedCombatChallengeEntity caster)
    {
        return new ItemAbilityContext("ITEM", caster)
        {
            NewTargetValidator = ItemValidation
        };
    }

    public bool ItemValidation(AbilityContext abilityContext, UpdatedCombatChallengeEntity updatedCombatChallengeEntity)
    {
        // Both casts require a context built by GetContext; any other context type throws.
        return NewValidateTarget(abilityContext, updatedCombatChallengeEntity) && ((ItemAbilityContext)abilityContext).Item.ExtraValidation((ItemAbilityContext)abilityContext, updatedCombatChallengeEntity);
    }

    protected override IEnumerator CastChain(AbilityContext context)
    {
        ItemAbilityContext c = ((ItemAbilityContext)context);

        // The item's chain is not awaited. WasUsed is read after a fixed 2 s plus one frame, so
        // the item must set it within that window.
        StartCoroutine(c.Item.CastChain(this, c));
        yield return new WaitForSeconds(2f);
        yield return null;

        Debug.Log("item used : " + c.WasUsed);

        if (c.WasUsed)
        {
            InstancedMonoBehaviour<ChallengeObserver>.Instance.OnItemUsed(context.Challenge, c.Item);
        }

        Finish(context);
    }

    protected override IEnumerator ShowCastSpellEffect(AbilityContext context)
    {
        // Shows no cast effect and goes straight to CastChain after one frame.
        yield return null;

        StartCoroutine(CastChain(context));
    }
}
