/*
 * Moves hitpoints between combat entities and the player team around a combat challenge.
 * SaveCharacters picks flags from the challenge type and outcome, may set every entity's health
 * percent to 1, then writes each entity's health back to its team character. LoadCharacters copies
 * team stats into the entities and then applies the team's current and maximum hitpoints. Both
 * look characters up in the PlayerTeam instance by entity name.
 */
using System;

public static class CombatChallengeCharacterLoadSaveHelper
{
    /// <summary>
    /// Bit flags with values 1 and 2, so one value can request both steps at once (3).
    /// </summary>
    [Flags]
    public enum LoadSaveType
    {
        CURRENT_HITPOINTS = (1 << 0),
        HEAL_TO_FULL = (1 << 1)
    }

    public static void SaveCharacters(UpdatedCombatChallenge challenge, ChallengeOutcome outcome)
    {
        LoadSaveType saveType = GetDefaultSaveType(challenge, outcome);
        // The health percent is set before SaveHitpoints runs, so an adventure loss saves the
        // restored health rather than the combat result.
        if (LAHelpers.Contains(saveType, LoadSaveType.HEAL_TO_FULL))
        {
            challenge.CombatChallengeEntities.ForEach(x => x.HealthInPercent = 1);
        }
        if (LAHelpers.Contains(saveType, LoadSaveType.CURRENT_HITPOINTS))
        {
            SaveHitpoints(challenge);
        }
    }

    private static LoadSaveType GetDefaultSaveType(UpdatedCombatChallenge challenge, ChallengeOutcome outcome)
    {
        // Every save keeps current hitpoints; only an adventure loss adds HEAL_TO_FULL, and an
        // unknown challenge type throws ArgumentOutOfRangeException.
        LoadSaveType retSaveType = LoadSaveType.CURRENT_HITPOINTS;
        switch (challenge.CombatChallengeType)
        {
            case UpdatedCombatChallenge.ECombatChallengeType.COMIC:
                break;
            case UpdatedCombatChallenge.ECombatChallengeType.ADVENTURE:
                if (outcome == ChallengeOutcome.PLAYER_LOSS)
                {
                    LAHelpers.AddFlagToEnum(ref retSaveType, LoadSaveType.HEAL_TO_FULL);
                }
                break;
            case UpdatedCombatChallenge.ECombatChallengeType.NEW_COMIC:
                break;
            case UpdatedCombatChallenge.ECombatChallengeType.QUEST:
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
        return retSaveType;
    }

    private static LoadSaveType GetDefaultLoadType(UpdatedCombatChallenge challenge, bool isRestart)
    {
        // Returns CURRENT_HITPOINTS for each known type, whatever isRestart is, so the heal step
        // in LoadCharacters is not taken for these types.
        LoadSaveType retSaveType = LoadSaveType.CURRENT_HITPOINTS;
        switch (challenge.CombatChallengeType)
        {
            case UpdatedCombatChallenge.ECombatChallengeType.COMIC:
                break;
            case UpdatedCombatChallenge.ECombatChallengeType.ADVENTURE:
                break;
            case UpdatedCombatChallenge.ECombatChallengeType.NEW_COMIC:
                break;
            case UpdatedCombatChallenge.ECombatChallengeType.QUEST:
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
        return retSaveType;
    }

    public static void LoadCharacters(UpdatedCombatChallenge challenge, bool isRestart)
    {
        LoadSaveType saveType = GetDefaultLoadType(challenge, isRestart);
        // Each entity copies stats from the team character that shares its name.
        challenge.CombatChallengeEntities.ForEach(x =>
        {
            x.EntityStats.LoadFromTeamMember(InstancedMonoBehaviour<PlayerTeam>.Instance.GetCharacter(x.Name));
        });
        if (LAHelpers.Contains(saveType, LoadSaveType.HEAL_TO_FULL))
        {
            challenge.CombatChallengeEntities.ForEach(x => x.HealthInPercent = 1);
        }
        if (LAHelpers.Contains(saveType, LoadSaveType.CURRENT_HITPOINTS))
        {
            LoadHitpoints(challenge);
        }
    }

    private static void SaveHitpoints(UpdatedCombatChallenge challenge)
    {
        foreach (UpdatedCombatChallengeEntity uCEntity in challenge.CombatChallengeEntities)
        {
            PlayerCharacter charInPlayerTeam = InstancedMonoBehaviour<PlayerTeam>.Instance.GetCharacter(uCEntity.Name);
            // Entities with no team character of that name are skipped.
            if (charInPlayerTeam)
            {
                if (uCEntity.Health <= 0)
                {
                    uCEntity.HealDamage(1); //since characters can't be zero hp
                }
                charInPlayerTeam.Hitpoints = uCEntity.Health;
            }
        }
    }

    /// <summary>
    /// Reads back what SaveHitpoints stored: each entity with a matching team character receives
    /// its current and maximum hitpoints.
    /// </summary>
    private static void LoadHitpoints(UpdatedCombatChallenge challenge)
    {
        foreach (UpdatedCombatChallengeEntity uCEntity in challenge.CombatChallengeEntities)
        {
            PlayerCharacter charInPlayerTeam = InstancedMonoBehaviour<PlayerTeam>.Instance.GetCharacter(uCEntity.Name);
            if (charInPlayerTeam)
            {
                uCEntity.ApplyHitpoints(charInPlayerTeam.Hitpoints, charInPlayerTeam.MaxHitpoints);
            }
        }
    }
}
