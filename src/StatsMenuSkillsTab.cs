/*
 * The stats menu's skills tab. It stays visible only when StatsSubMenuTabs.LastOpenedMenu is 0,
 * and on a character switch it refills its icons with that character's spell abilities.
 */
using System.Collections.Generic;
using UnityEngine;

public class StatsMenuSkillsTab : StatsMenuBase.StatsSubMenu
{
	public List<StatsMenuSkillsIcon> Icons;
	
	public override void StatsMenuOpened()
	{
		if(StatsSubMenuTabs.LastOpenedMenu == 0)
			gameObject.SetActive(true);
		else
			gameObject.SetActive(false);
	}

	public override void SwitchedCharacter(PlayerCharacter toCharacter)
	{
		for(int i = 0; i < Icons.Count; ++i)
		{
			Icons[i].gameObject.SetActive(false);
		}

		int index = 0;
		// Icons fill in order with the additional abilities in the SPELLS group. Other abilities
		// are skipped, filling stops when the icons run out, and IDs that AbilityData cannot
		// resolve are logged.
		for(int i = 0; i < toCharacter.AdditionalAbilities.Count; ++i)
		{
            Ability thisAbility = InstancedMonoBehaviour<AbilityData>.Instance.GetAbility(toCharacter.AdditionalAbilities[i]);
            if(thisAbility != null)
            {
                if(thisAbility.Group == AbilityGroup.SPELLS)
                {
                    Icons[index].SetAbility(thisAbility);
                    Icons[index].gameObject.SetActive(true);
                    ++index;
                    if(index >= Icons.Count)
                        break;
                }
            }
            else
            {
                    Debug.LogError("Something is wrong with the ability: " + toCharacter.AdditionalAbilities[i]);
            }
		}

		// The signature ability takes the next free icon if it is a spell and an icon is left:
		// with 4 icons and abilities fire (spell), sword and ice (spell), icons 0 and 1 are used
		// and the signature goes in icon 2.
		if (toCharacter.signatureAbilityId != string.Empty && Icons != null && index < Icons.Count)
		{
			var signature = InstancedMonoBehaviour<AbilityData>.Instance.GetAbility(toCharacter.signatureAbilityId);
			if (signature != null && signature.Group == AbilityGroup.SPELLS)
			{
				Icons[index].SetAbility(signature);
				Icons[index].gameObject.SetActive(true);
			}
		}
	}
}
