/*
 * Fills the UILabel on its own object with one stat of a named team character each time the object
 * is enabled; the label does not refresh while the object stays enabled.
 */
using UnityEngine;




public class LabelReadCharacterData : MonoBehaviour {
	
	/// <summary>
	/// Represents a player's stat
	/// </summary>
	public enum StatToRead {
		STRENGTH,
		SPEED,
		INTELLIGENCE,
		DEFENSE,
		CURRENT_HITPOINTS,
		MAX_HITPOINTS,
		FULL_HITPOINTS,	// A string formatted as "[current] / [max]" (similar to x/y ammo for projectiles indicator.
		LEVEL,
		NAME
	}
	
	/// <summary>
	/// Matched case-insensitively by PlayerTeam.GetCharacter; an empty name or no match leaves the
	/// label unchanged.
	/// </summary>
	public string CharacterToUse;
	public StatToRead Stat;
	
	void OnEnable() {
		if (CharacterToUse != string.Empty) {
			PlayerCharacter PlayerCharacter = PlayerTeam.Instance.GetCharacter(CharacterToUse);
			if (PlayerCharacter != null) {
				string value = string.Empty;
				
				// The four combat stats come from the Total values on CombatChallengeData, while
				// hitpoints, level and name come from the character itself.
				switch (Stat) {
					case StatToRead.STRENGTH:
						value = PlayerCharacter.CombatChallengeData.TotalStrength.ToString();
						break;
					case StatToRead.SPEED:
						value = PlayerCharacter.CombatChallengeData.TotalSpeed.ToString();
						break;
					case StatToRead.INTELLIGENCE:
						value = PlayerCharacter.CombatChallengeData.TotalIntellect.ToString();
						break;
					case StatToRead.DEFENSE:
						value = PlayerCharacter.CombatChallengeData.TotalDefense.ToString();
						break;
					case StatToRead.CURRENT_HITPOINTS:
						value = PlayerCharacter.Hitpoints.ToString();
						break;
					case StatToRead.MAX_HITPOINTS:
						value = PlayerCharacter.MaxHitpoints.ToString();
						break;
					case StatToRead.FULL_HITPOINTS:
						// For example, 35 hitpoints out of 50 shows as "35 / 50".
						value = PlayerCharacter.Hitpoints + " / " + PlayerCharacter.MaxHitpoints;
						break;
					case StatToRead.LEVEL:
						value = PlayerCharacter.Level.ToString();
						break;
					case StatToRead.NAME:
						value = PlayerCharacter.Name;
						break;
					default:
						value = string.Empty;
						break;
				}
				
				// Needs a UILabel on this object; without one, GetComponent returns null and the
				// assignment throws.
				GetComponent<UILabel>().text = value;
			}
		}
	}
}
