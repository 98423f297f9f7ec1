/*
 * Marks the caster as defending and returns it to idle, logging the caster and every target. When
 * running in the editor, it also shows "(Editor:) Defending" as floating text.
 */
using System.Collections;
using UnityEngine;

public class SentryDefendAbility : Ability
{
    protected override IEnumerator CastChain(AbilityContext context)
    {
        Debug.Log("SentryDefendAbility.CastChain: NewCaster=" + context.NewCaster);
        foreach (var target in context.NewAllTargets())
        {
            Debug.Log("SentryDefendAbility.CastChain: NewTarget=" + target);
        }
        // Other abilities read this flag; OrcFatBashAbility, for example, slows its bash and
        // offers a QTE when the target IsDefending.
        context.NewCaster.IsDefending = true;
        context.NewCaster.PlayIdleAnimation();
        if (UnityEngine.Application.isEditor)
        {
            InstancedMonoBehaviour<DamageTextHandler>.Instance.DisplayText(context.NewCaster, "(Editor:) Defending", Color.yellow);
        }
        yield return null;
        Finish(context);
    }
}
