/*
 * Treats the PlayerCharacter components on its own object as the team, finding members by name and
 * answering trait questions by searching every member.
 */
using System;
using UnityEngine;

public class PlayerTeam : InstancedMonoBehaviour<PlayerTeam>
{
    public PlayerCharacter GetCharacter(string name)
    {
        // Compares names case-insensitively through ToLower; returns null when nothing matches and
        // the first match when names repeat.
        return Array.Find(this.GetComponents<PlayerCharacter>(), x => x.Name.ToLower() == name.ToLower());
    }

    public PlayerCharacter[] GetAllCharacters()
    {
        return this.GetComponents<PlayerCharacter>();
    }

    /// <summary>
    /// The index follows GetComponents order; an out-of-range index throws
    /// IndexOutOfRangeException.
    /// </summary>
    public PlayerCharacter this[int x]
    {
        get{ return GetAllCharacters()[x]; }
    }

    public PlayerCharacter Nate
    {
        get { return GetCharacter("Nate"); }
    }

    public PlayerCharacter Tlob
    {
        get { return GetCharacter("Tlob"); }
    }

    public PlayerCharacter Mya
    {
        get { return GetCharacter("Mya"); }
    }

    public PlayerCharacter Ixvanix
    {
        get { return GetCharacter("Ixvanix"); }
    }

    #region Traits

    [ContextMenu("Test")]
    void Test()
    {

Nate.AddPointToTrait(UnityEngine.Random.value <= 0.5f? Trait.TraitType.EFFICIENT: Trait.TraitType.ECOLOGICAL, 1);
    }

    /// <summary>
    /// Adds a point to every character that has the trait, not just the first one; characters
    /// without the trait get nothing.
    /// </summary>
    public void GiveTraitToRelevantCharacter(Trait.TraitType traitType)
    {
        foreach (var character in GetAllCharacters())
        {
            if (character.Traits.Find(x => x.traitName == traitType) != null)
            {
                character.AddPointToTrait(traitType, 1);

            }
        }
    }

    /// <summary>
    /// Returns the first match in component order, or null when no member has the trait.
    /// </summary>
    public Trait GetTrait(Trait.TraitType traitType)
    {
        foreach (var character in GetAllCharacters())
        {
            var trait = character.Traits.Find(x => x.traitName == traitType);
            if (trait != null)
            {
                return trait;
            }
        }
        return null;

    }

    /// <summary>
    /// Searches the same way as GetTrait but returns that character's percentage, or 0 when no
    /// member has the trait.
    /// </summary>
    public float GetTraitPercentage(Trait.TraitType traitType)
    {
        foreach (var character in GetAllCharacters())
        {
            var trait = character.Traits.Find(x => x.traitName == traitType);
            if (trait != null)
            {
                return character.GetTraitPercent(trait);
            }
        }
        return 0;
    }


    #endregion
}
