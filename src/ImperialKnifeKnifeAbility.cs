/*
 * Melee strike that plays the special attack animation, waits 1 s for the hit moment, then runs an
 * unblockable base attack on the first target and lingers 0.6 s before the return trip.
 */
using System.Collections;
using UnityEngine;

public class ImperialKnifeKnifeAbility : MeleeAbility
{
    protected override IEnumerator ExecuteAbilityChain(AbilityContext context)
    {
        context.NewCaster.PlayAnimation("Attack Special2", false, 0.8f);

        yield return new WaitForSeconds(1f);

        bool unblockableAttack = true;

        yield return StartCoroutine(context.Challenge.DoBaseAttack(context.NewCaster, context.NewGetTarget(0), false, false, DamageType.NORMAL, 1f, true, unblockableAttack, false, false, string.Empty, string.Empty, default(Color), false));

        yield return new WaitForSeconds(0.6f);
    }
}
