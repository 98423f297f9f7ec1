/*
 * On each enable, looks up the character named by CharacterToUse on the PlayerTeam instance, reads
 * the chosen total from its CombatChallengeData and hands it to the UIStarLabel on the same
 * GameObject, so the stars refresh whenever the object is shown.
 */
using UnityEngine;

public class StarLabelReadStats : MonoBehaviour
{
    public enum StatToRead
    {
        STRENGTH,
        SPEED,
        INTELLIGENCE
    }

    public string CharacterToUse;
    public StatToRead Stat;

    private void OnEnable()
    {
        // An empty name or an unknown character leaves the label as it was.
        if (CharacterToUse != string.Empty)
        {
            PlayerCharacter character = InstancedMonoBehaviour<PlayerTeam>.Instance.GetCharacter(CharacterToUse);
            if (character != null)
            {
                // Stays 0 for an enum value outside the three cases; UIStarLabel clamps whatever
                // it receives to its own range.
                int statToSet = 0;
                switch (Stat)
                {
                    case StatToRead.STRENGTH:
                        statToSet = character.CombatChallengeData.TotalStrength;
                        break;
                    case StatToRead.SPEED:
                        statToSet = character.CombatChallengeData.TotalSpeed;
                        break;
                    case StatToRead.INTELLIGENCE:
                        statToSet = character.CombatChallengeData.TotalIntellect;
                        break;
                    default:
                        break;
                }
                GetComponent<UIStarLabel>().SetValue(statToSet);
            }
        }
    }
}
