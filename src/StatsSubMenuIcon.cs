/*
 * Shows the switched-to character's portrait and level, loading each portrait texture from the
 * Portraits resources folder once and caching it by name.
 */
using System.Collections.Generic;
using UnityEngine;

public class StatsSubMenuIcon : StatsMenuBase.StatsSubMenu
{
    public UITexture PortraitIcon;
    public UILabel HeroLevelText;
    private Dictionary<string, Texture> _textures = new Dictionary<string, Texture>();

    public override void SwitchedCharacter(PlayerCharacter toCharacter)
    {
        PortraitIcon.mainTexture = GetTexture(toCharacter.MenuPortrait);
        HeroLevelText.text = "Lvl: " + Instance.SelectedCharacter.Level;
    }

    Texture GetTexture(string iconName)
    {
        // A name is loaded only on its first request; a load that finds nothing caches null under
        // that name.
        if (!_textures.ContainsKey(iconName))
        {
            _textures.Add(iconName, Resources.Load<Texture>("Portraits/" + iconName) );
        }
        return _textures[iconName];
    }
}
