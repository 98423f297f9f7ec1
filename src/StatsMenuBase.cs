/*
 * Drives the character stats menu. It keeps the selected team index, cycles through the team while
 * skipping characters outside the party, and tells every StatsSubMenu which character is shown. It
 * also sizes and places the one shared tooltip that the tooltip components call.
 */
using System.Collections.Generic;
using UnityEngine;

public class StatsMenuBase : InstancedMonoBehaviour<StatsMenuBase> 
{
	public AudioClip equipSound;
	public List<StatsSubMenu> SubMenus;
	public int SelectedIndex;
    public PlayerCharacter SelectedCharacter { get; set; }

	public UISprite TooltipBG;
	public UILabel TooltipText;

	private void Start () 
	{
		SwitchCharacter(PlayerTeam.Instance[SelectedIndex], true);
	}

	private void OnEnable() 
	{
		SwitchCharacter(PlayerTeam.Instance[SelectedIndex], true);
	}

	private void Display()
	{
		foreach(StatsSubMenu subMenu in SubMenus)
		{
			subMenu.StatsMenuOpened();
		}
	}

	public void NextCharacter()
	{
		var chars = PlayerTeam.Instance.GetAllCharacters();
		// Wraps to 0 past the last character; PreviousCharacter wraps from -1 to the last index.
		SelectedIndex++;
		if(SelectedIndex >= chars.Length)
			SelectedIndex = 0;

		SwitchCharacter(chars[SelectedIndex], true);
	}

	public void PreviousCharacter()
	{
		var chars = PlayerTeam.Instance.GetAllCharacters();
		SelectedIndex--;
		if(SelectedIndex < 0)
			SelectedIndex = chars.Length - 1;

		SwitchCharacter(chars[SelectedIndex], false);
	}

	public void SwitchCharacter(PlayerCharacter to, bool goingNext)
	{
		// Characters outside the party are skipped by stepping again in the same direction: if
		// index 1 is out of the party, Next from 0 lands on 2.
		if(to.IsNotInParty)
		{
			if(goingNext)
				NextCharacter();
			else
				PreviousCharacter();

			return;
		}

		SelectedCharacter = to;
		foreach(StatsSubMenu subMenu in SubMenus)
		{
			subMenu.SwitchedCharacter(to);
		}
	}

	public void DisplayTooltip(bool display, string text, Vector3 pos)
	{
		if(!display)
		{
			// Hiding moves the background far off screen instead of disabling it.
			TooltipBG.transform.position = new Vector3(-10000, 0, 0);
			return;
		}

		TooltipText.text = text;
		// The label's settings are pushed to NGUIText first so that the printed size is measured
		// with them.
		TooltipText.UpdateNGUIText();
		Vector2 bounds = NGUIText.CalculatePrintedSize(TooltipText.text);
		TooltipBG.width = (int)(bounds.x + 50);
		TooltipBG.height = (int)(bounds.y + 25);
		// Padding adds 50 to the width and 25 to the height: text measuring 200 by 40 gives a 250
		// by 65 background, and maxWidth = 512 - 250 - 25 = 237 is the largest local x allowed
		// before clamping.
		float maxWidth = 512 - TooltipBG.width - 25;
		TooltipBG.transform.position = pos + new Vector3(0f, 0.1f);
		if(TooltipBG.transform.localPosition.x > maxWidth)
			TooltipBG.transform.localPosition = new Vector3(maxWidth, TooltipBG.transform.localPosition.y, 0f);
	}

	public class StatsSubMenu : MonoBehaviour
	{
		protected static StatsMenuBase Instance { get { return InstancedMonoBehaviour<StatsMenuBase>.Instance; } }
		public virtual void StatsMenuOpened(){}
		public virtual void SwitchedCharacter(PlayerCharacter toCharacter){}
	}
}
