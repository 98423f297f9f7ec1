/*
 * A negotiation offered only when no entity returned by the challenge's GetEntities(false, true)
 * is humanoid; an empty list allows it.
 */
using UnityEngine;

public class TalkToAnimalAbility : NegotiateAbility
{
    public override bool NewIsAvailable(UpdatedCombatChallengeEntity caster)
    {
        foreach (UpdatedCombatChallengeEntity enemy in caster.Challenge.GetEntities(false, true))
        {
            if (enemy.IsHumanoid())
            {
                return false;
            }
        }

        return true;
    }
}
