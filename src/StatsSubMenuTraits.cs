/*
 * Fills the two trait icons and percentage labels from the switched-to character's first two
 * traits, and supplies each trait's localized name as tooltip text.
 */
using UnityEngine;

public class StatsSubMenuTraits : StatsMenuBase.StatsSubMenu
{
    public UISprite LeftTrait;
    public UISprite RightTrait;
    public UILabel LeftTraitValue;
    public UILabel RightTraitValue;

    public override void SwitchedCharacter(PlayerCharacter toCharacter)
    {
        Debug.Log("Switched Traits");
        // A fraction becomes a percent with at most one decimal: 0.125 gives "12.5%", 0.1 gives
        // "10%".
        SetTraitIcon(LeftTrait, LeftTraitValue, toCharacter.Traits[0], (toCharacter.GetTraitPercentFromIndex(0) *100).ToString("0.#") + "%");
        SetTraitIcon(RightTrait, RightTraitValue, toCharacter.Traits[1], (toCharacter.GetTraitPercentFromIndex(1) * 100).ToString("0.#") + "%");
    }

    private void SetTraitIcon(UISprite sprite, UILabel label, Trait t, string text)
    {
        var portrait = t.PortraitString;
        // A trait with an empty portrait string hides both its icon and its label.
        if (portrait == string.Empty)
        {
            sprite.enabled = false;
            label.enabled = false;
        }
        else
        {
            label.text = text;
            sprite.spriteName = portrait;
            label.enabled = true;
            sprite.enabled = true;
        }
    }

    void Trait1Tooltip(StatsMenuTooltip t)
    {
        t.TooltipToShow = Instance.SelectedCharacter.Traits[0].LocalizedName();
    }
    void Trait2Tooltip(StatsMenuTooltip t)
    {
        t.TooltipToShow = Instance.SelectedCharacter.Traits[1].LocalizedName();
    }  
}
