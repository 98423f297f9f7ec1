/*
 * Ends the combat challenge as a player win once the entity named Dorc drops below DorcEndHealth,
 * checked after each finished ability context; otherwise normal handling continues.
 */
using System.Collections.Generic;
using System.Linq;

public class SpecialCombatChallenge_Dorc : UpdatedCombatChallenge
{
    private ChallengeOutcome outcome;
    public int DorcEndHealth = 500;

    protected override void contextFinished(AbilityContext obj)
    {
        if (DorcHealthBelow(DorcEndHealth))
        {
            StartCoroutine(EndChallenge(outcome));
        }
        else
        {
            base.contextFinished(obj);
        }
    }

    private bool DorcHealthBelow(int amount)
    {
        List<UpdatedCombatChallengeEntity> mainEntities = GetEntities(true, true).ToList();
        // When the first entity query is empty, the check returns false. The test is strictly
        // below: at the default of 500, health 499 ends the fight but 500 does not.
        if (mainEntities != null && mainEntities.Count == 0)
        {
            return false;
        }

        foreach (UpdatedCombatChallengeEntity entity in GetEntities(false, true))
        {
            if (entity.Name == "Dorc")
            {
                if (entity.Health < amount)
                {
                    outcome = ChallengeOutcome.PLAYER_WIN;
                    return true;
                }
            }
        }

        return false;
    }
}
