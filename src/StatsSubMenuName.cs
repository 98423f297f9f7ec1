/*
 * Writes the name of the character being switched to into the label.
 */
using UnityEngine;

public class StatsSubMenuName : StatsMenuBase.StatsSubMenu
{
    public UILabel Label;

    public override void SwitchedCharacter(PlayerCharacter toCharacter)
    {
        Label.text = toCharacter.Name;
    }
}
