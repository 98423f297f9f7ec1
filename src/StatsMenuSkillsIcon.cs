/*
 * A skill icon that shows an ability's sprite. DisplayTooltip matches the call StatsMenuTooltip
 * sends through SendMessage and fills in the ability's localized name, or empty text when no
 * ability is set.
 */
using UnityEngine;

public class StatsMenuSkillsIcon : MonoBehaviour 
{
	Ability ability;
	public UISprite Icon;

	public void SetAbility(Ability ability)
	{
		this.ability = ability;
		Icon.spriteName = ability.IconName;
	}

	private void DisplayTooltip(StatsMenuTooltip t)
	{
		if(ability == null)
		{
			t.TooltipToShow = string.Empty;
			return;
		}

		t.TooltipToShow = ability.LocalizedActionWheelName;
	}
}
