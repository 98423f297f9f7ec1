/*
 * Enrages the caster by setting IsRaged and applying RageBuff to itself. If the caster implements
 * IRageAbility, its rage animation plays to completion. An optional effect then shows for 3 s. The
 * AI never recasts while IsRaged is set.
 */
using System.Collections;
using UnityEngine;
public class RageAbility : Ability
{
    /// <summary>
    /// Optional prefab; when set, the cast spawns it at the caster, destroys it after 3 s and waits
    /// the same 3 s.
    /// </summary>
    public GameObject rageEffect;

    public override bool CanAICast(UpdatedCombatChallengeEntity caster)
    {
        if (caster.IsRaged)
        {
            return false;
        }
        return base.CanAICast(caster);
    }

    protected override IEnumerator CastChain(AbilityContext context)
    {
        // Set before the buff and animation, so CanAICast already refuses a second cast.
        context.NewCaster.IsRaged = true;
        BaseBuff.ApplyBuff<RageBuff>(context.NewCaster, context.NewCaster);
        IRageAbility ragedObj = context.NewCaster as IRageAbility;
        if (ragedObj != null)
        {
            yield return StartCoroutine(ragedObj.PlayRageAnimation(context));
        }

        if (rageEffect != null)
        {
            Destroy(Instantiate(rageEffect, context.NewCaster.transform.position, context.NewCaster.transform.rotation), 3f);
            yield return new WaitForSeconds(3f);
        }

        yield return null;
        Finish(context);
    }
}
