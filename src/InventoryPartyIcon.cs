/*
 * Shows a party member's hit points, such as "12/20". The first call looks the character up by
 * CharacterName, caches it, and hides the icon if that character is not in the party.
 */
using UnityEngine;

public class InventoryPartyIcon : MonoBehaviour {
	
	public UILabel HealthLabel;

	PlayerCharacter _playerCharacter;

	public string CharacterName;

	public void UpdateHealthText()
	{
		if (_playerCharacter == null){
			_playerCharacter = InstancedMonoBehaviour<PlayerTeam>.Instance.GetCharacter(CharacterName);

			if (_playerCharacter.IsNotInParty) {
				gameObject.SetActive(false);
			} else if (gameObject.activeSelf == false) {
				gameObject.SetActive(true);
			}
		}
		
		HealthLabel.text = _playerCharacter.Hitpoints +"/"+ _playerCharacter.MaxHitpoints;
	}
}
