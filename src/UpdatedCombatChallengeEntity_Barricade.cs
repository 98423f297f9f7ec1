/*
 * Turns a combat entity into an inert obstacle: the hit reactions, both look-at methods,
 * TakeDamage and the spell-cast effect are overridden with empty bodies. It never flinches or
 * turns and does not run the base damage handling, and its cast-effect coroutine ends at once.
 */
using UnityEngine;

public class UpdatedCombatChallengeEntity_Barricade : UpdatedCombatChallengeEntity
{
    public override void PlayDamageTakenAnimationAndTurnTowards (int damage, Vector3 turnTowards)
    {
        return;
    }

    public override void PlayDamageTakenAnimation (int damage)
    {
        return;
    }

    public override void LookAtPoint (Vector3 position)
    {
        return;
    }

    public override void LookAtPointSmooth (Vector3 position)
    {
        return;
    }

    public override void TakeDamage (int reducedAmount)
    {
        return;
    }

    public override System.Collections.IEnumerator PlaySpellCastEffect (Ability ability)
    {
        yield break;
    }
}
