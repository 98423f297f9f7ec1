/*
 * Abstract base for inventory items. Subclasses override virtual properties for display, price and
 * targeting, and coroutines for use in combat and in the inventory menu. Name and Description take
 * the override strings when they are not empty and otherwise use localization entries 0 and 1 of
 * LocalizationNameId. CreatePotion builds the concrete potion for a PotionType, and the
 * Is...Potion checks group types by TypeOfPotion.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public abstract class Item
{
    [HideInInspector]
    public int StackCount = 1;

    protected Item()
    {
    }

    public enum PotionType
    {
        HEAL_SMALL,
        SPIRIT_SMALL,
        HEAL_ALL_SMALL,
        HEAL_MEDIUM,
        SPIRIT_MEDIUM,
        HEAL_ALL_MEDIUM,
        HEAL_LARGE,
        SPIRIT_LARGE,
        HEAL_ALL_LARGE,
        CURE_AILMENT_SMALL,
        REVIVE_SMALL,
        REVIVE_MEDIUM,
        REVIVE_LARGE
    }

    #region Logic

    /// <summary>
    /// These checks go by TypeOfPotion, whose base value is HEAL_SMALL, so a subclass that does not
    /// override it counts as a single-target heal potion.
    /// </summary>
    public bool IsSingleTargetHealPotion()
    {
        return TypeOfPotion == PotionType.HEAL_SMALL || TypeOfPotion == PotionType.HEAL_MEDIUM || TypeOfPotion == PotionType.HEAL_LARGE;
    }

    public bool IsHealAllPotion()
    {
        return TypeOfPotion == PotionType.HEAL_ALL_SMALL || TypeOfPotion == PotionType.HEAL_ALL_MEDIUM || TypeOfPotion == PotionType.HEAL_ALL_LARGE;
    }

    public bool IsRevivePotion()
    {
        return TypeOfPotion == PotionType.REVIVE_SMALL || TypeOfPotion == PotionType.REVIVE_MEDIUM || TypeOfPotion == PotionType.REVIVE_LARGE;
    }

    /// <summary>
    /// Each value maps to its family and size; any value that is not listed falls to the default, a
    /// small healing potion.
    /// </summary>
    public static Item CreatePotion(PotionType type)
    {
        switch (type)
        {
            case PotionType.HEAL_SMALL:
                return new HealingPotionSmall();
            case PotionType.HEAL_MEDIUM:
                return new HealingPotionMedium();
            case PotionType.HEAL_LARGE:
                return new HealingPotionLarge();
            case PotionType.HEAL_ALL_SMALL:
                return new HealingPotionAllSmall();
            case PotionType.HEAL_ALL_MEDIUM:
                return new HealingPotionAllMedium();
            case PotionType.HEAL_ALL_LARGE:
                return new HealingPotionAllLarge();
            case PotionType.SPIRIT_SMALL:
                return new SpiritPotionSmall();
            case PotionType.SPIRIT_MEDIUM:
                return new SpiritPotionMedium();
            case PotionType.SPIRIT_LARGE:
                return new SpiritPotionLarge();
            case PotionType.CURE_AILMENT_SMALL:
                return new CurePotionSmall();
            case PotionType.REVIVE_SMALL:
                return new RevivePotionSmall();
            case PotionType.REVIVE_MEDIUM:
                return new RevivePotionMedium();
            case PotionType.REVIVE_LARGE:
                return new RevivePotionLarge();
            default:
                return new HealingPotionSmall();
        }
    }

    #endregion

    #region Virtual functions

    /// <summary>
    /// Empty by default; Name and Description then pass that empty key to LocalizationData.
    /// </summary>
    public virtual string LocalizationNameId
    {
        get
        {
            return string.Empty;
        }
    }

    public string Name
    {
        get
        {
            // An empty OverrideName means there is none, so localization entry 0 of
            // LocalizationNameId is used.
            if (this.OverrideName != string.Empty)
            {
                return this.OverrideName;
            }

            return LocalizationData.GetIndexData(this.LocalizationNameId, 0);
        }
    }

    public string Description
    {
        get
        {
            if (this.OverrideDescription != string.Empty)
            {
                return this.OverrideDescription;
            }

            return LocalizationData.GetIndexData(this.LocalizationNameId, 1);
        }
    }

    /// <summary>
    /// Not virtual, so every item reports an empty Id.
    /// </summary>
    public string Id
    {
        get
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// Hook for a per-target check; the base accepts any target.
    /// </summary>
    public virtual bool ExtraValidation(ItemAbilityContext context, UpdatedCombatChallengeEntity updatedCombatChallengeEntity)
    {
        return true;
    }

    public virtual int Price
    {
        get
        {
            return 0;
        }
    }

    /// <summary>
    /// The base value is HEAL_SMALL; potion subclasses override it to match their CreatePotion
    /// case.
    /// </summary>
    public virtual PotionType TypeOfPotion
    {
        get
        {
            return PotionType.HEAL_SMALL;
        }
    }

    public virtual string CombatIconName
    {
        get
        {
            return string.Empty;
        }
    }

    public virtual string InventoryIconName
    {
        get
        {
            return string.Empty;
        }
    }

    public virtual string OverrideName
    {
        get
        {
            return string.Empty;
        }
    }

    public virtual string OverrideDescription
    {
        get
        {
            return string.Empty;
        }
    }

    public virtual int TargetCount
    {
        get
        {
            return 1;
        }
    }

    /// <summary>
    /// True when TargetCount is 0 or less, as the team-heal, spirit and named quest items set it.
    /// </summary>
    public bool UsedOnSelected
    {
        get
        {
            return this.TargetCount <= 0;
        }
    }

    public virtual bool CanBeUsedInInventory
    {
        get
        {
            return true;
        }
    }

    public virtual string UseButtonText
    {
        get
        {
            return "Use";
        }
    }

    public virtual bool IncreasesQuestItemUsedCount
    {
        get
        {
            return true;
        }
    }

    public virtual TargetingType TargetingType
    {
        get
        {
            // By default the item targets living friendly entities and the caster; the revive base
            // overrides this with DEAD.
            return TargetingType.FRIENDLY | TargetingType.ALIVE | TargetingType.SELF;
        }
    }

    /// <summary>
    /// The base chain yields once and does nothing, leaving WasUsed untouched.
    /// </summary>
    public virtual IEnumerator CastChain(ItemAbility itemab, ItemAbilityContext itemAbilityContext)
    {
        yield return null;
    }

    /// <summary>
    /// The base runs castFinished at once; the potion bases call it only after their own animation
    /// and pause.
    /// </summary>
    public virtual IEnumerator InventoryMenuCast(InventoryPartyIcon partySlot, Action castFinished = null)
    {
        if (null != castFinished)
        {
            castFinished();
        }

        yield break;
    }

    #endregion
}
