/*
 * Concrete potions in three sizes per family, each filling in the price, localization key, icons
 * and strength values that its base class reads. Each revive, heal, spirit and heal-all class
 * returns the PotionType that Item.CreatePotion maps to it, so the Is...Potion checks classify it
 * correctly. Heal, spirit and heal-all sizes use 0.5, 0.75 and 1 as their percentage, and revive
 * sizes use 0.25, 0.5 and 1. The fixed HealingAmount and SpiritAmount values do not change the
 * amount restored.
 */
using UnityEngine;

#region Classes

// CURE

public class CurePotionSmall : BaseCurePotion
{
    /// <summary>
    /// CurePotionSmall sets price, key and icons but no TypeOfPotion of its own.
    /// </summary>
    public override int Price
    {
        get
        {
            return 60;
        }
    }

    public override string LocalizationNameId
    {
        get
        {
            // Keys follow POTIONDATA_ plus family and size; Item.Name reads entry 0 of each key.
            return "POTIONDATA_CURE_SMALL";
        }
    }

    public override string InventoryIconName
    {
        get
        {
            return "portrait_small_potion_blue";
        }
    }

    public override string CombatIconName
    {
        get
        {
            return "button_potion_small_blue";
        }
    }
}

/// <summary>
/// Adds nothing, so every value comes from BaseCurePotion and Item.
/// </summary>
public class CurePotionMedium : BaseCurePotion
{
}

public class CurePotionLarge : BaseCurePotion
{
    /// <summary>
    /// Only the icons differ from the base cure potion.
    /// </summary>
    public override string InventoryIconName
    {
        get
        {
            return "potion_blue_BIG";
        }
    }

    public override string CombatIconName
    {
        get
        {
            return "potion_blue_big_thumb";
        }
    }
}

// REVIVE

public class RevivePotionSmall : BaseRevivePotion
{
    /// <summary>
    /// REVIVE_SMALL makes IsRevivePotion true and matches the CreatePotion case.
    /// </summary>
    public override PotionType TypeOfPotion
    {
        get
        {
            return PotionType.REVIVE_SMALL;
        }
    }

    public override string LocalizationNameId
    {
        get
        {
            return "POTIONDATA_REVIVE_SMALL";
        }
    }

    public override int Price
    {
        get
        {
            return 72;
        }
    }

    /// <summary>
    /// A quarter of MaxHealth: an ally with 200 health comes back with 50.
    /// </summary>
    public override float HealingPercent
    {
        get
        {
            return 0.25f;
        }
    }

    public override string InventoryIconName
    {
        get
        {
            return "portrait_small_potion_purple";
        }
    }

    public override string CombatIconName
    {
        get
        {
            return "button_potion_small_purple";
        }
    }
}

public class RevivePotionMedium : BaseRevivePotion
{
    /// <summary>
    /// This class sets no InventoryIconName, so the inventory shows the base revive icon.
    /// </summary>
    public override PotionType TypeOfPotion
    {
        get
        {
            return PotionType.REVIVE_MEDIUM;
        }
    }

    public override string LocalizationNameId
    {
        get
        {
            return "POTIONDATA_REVIVE_MEDIUM";
        }
    }

    public override int Price
    {
        get
        {
            return 108;
        }
    }

    public override float HealingPercent
    {
        get
        {
            // Half of MaxHealth: 200 health revives with 100.
            return 0.5f;
        }
    }

    public override string CombatIconName
    {
        get
        {
            // Same combat icon as the base revive potion.
            return "item_revive_potion_single";
        }
    }
}

public class RevivePotionLarge : BaseRevivePotion
{
    public override PotionType TypeOfPotion
    {
        get
        {
            return PotionType.REVIVE_LARGE;
        }
    }

    public override string LocalizationNameId
    {
        get
        {
            return "POTIONDATA_REVIVE_LARGE";
        }
    }

    public override int Price
    {
        get
        {
            return 180;
        }
    }

    public override float HealingPercent
    {
        get
        {
            // Revives at the full MaxHealth.
            return 1f;
        }
    }

    public override string InventoryIconName
    {
        get
        {
            return "potion_purple_BIG";
        }
    }

    public override string CombatIconName
    {
        get
        {
            return "potion_purple_big_thumb";
        }
    }
}

// HEAL

public class HealingPotionSmall : BaseSingleHealingPotion
{
    /// <summary>
    /// Heal prices step 12, 24 and 36 by size; revive potions cost 72, 108 and 180.
    /// </summary>
    public override int Price
    {
        get
        {
            return 12;
        }
    }

    public override PotionType TypeOfPotion
    {
        get
        {
            // HEAL_SMALL makes IsSingleTargetHealPotion true.
            return PotionType.HEAL_SMALL;
        }
    }

    public override string LocalizationNameId
    {
        get
        {
            return "POTIONDATA_HEALING_SMALL";
        }
    }

    public override float HealingPercent
    {
        get
        {
            // Heals half of MaxHealth: 200 health restores 100, while the description reads 40.
            return 0.5f;
        }
    }

    public override int HealingAmount
    {
        get
        {
            // Fills the description only; the heal comes from HealingPercent.
            return 40;
        }
    }

    public override string InventoryIconName
    {
        get
        {
            // Small potions use portrait icons in the inventory and button icons in combat, while
            // the large ones use BIG and thumb art.
            return "portrait_small_potion_green";
        }
    }

    public override string CombatIconName
    {
        get
        {
            return "button_potion_small_green";
        }
    }
}

public class HealingPotionMedium : BaseSingleHealingPotion
{
    public override int Price
    {
        get
        {
            return 24;
        }
    }

    public override PotionType TypeOfPotion
    {
        get
        {
            return PotionType.HEAL_MEDIUM;
        }
    }

    public override string LocalizationNameId
    {
        get
        {
            return "POTIONDATA_HEALING_MEDIUM";
        }
    }

    public override float HealingPercent
    {
        get
        {
            // Three quarters: 200 MaxHealth heals 150, though the description shows 80.
            return 0.75f;
        }
    }

    public override int HealingAmount
    {
        get
        {
            return 80;
        }
    }

    public override string InventoryIconName
    {
        get
        {
            // Medium heal uses the plain green icons rather than portrait or BIG art.
            return "potion_green";
        }
    }

    public override string CombatIconName
    {
        get
        {
            return "item_hp_potion_single";
        }
    }
}

public class HealingPotionLarge : BaseSingleHealingPotion
{
    public override int Price
    {
        get
        {
            return 36;
        }
    }

    public override PotionType TypeOfPotion
    {
        get
        {
            return PotionType.HEAL_LARGE;
        }
    }

    public override string LocalizationNameId
    {
        get
        {
            return "POTIONDATA_HEALING_LARGE";
        }
    }

    public override float HealingPercent
    {
        get
        {
            // Restores the full MaxHealth amount, while the text shows 120.
            return 1f;
        }
    }

    public override int HealingAmount
    {
        get
        {
            return 120;
        }
    }

    public override string InventoryIconName
    {
        get
        {
            return "potion_green_BIG";
        }
    }

    public override string CombatIconName
    {
        get
        {
            return "potion_green_big_thumb";
        }
    }
}

// SPIRIT

public class SpiritPotionSmall : BaseSpiritPotion
{
    public override int Price
    {
        get
        {
            return 36;
        }
    }

    /// <summary>
    /// SPIRIT_SMALL matches its CreatePotion case; no Is...Potion check includes spirit types.
    /// </summary>
    public override PotionType TypeOfPotion
    {
        get
        {
            return PotionType.SPIRIT_SMALL;
        }
    }

    public override string LocalizationNameId
    {
        get
        {
            return "POTIONDATA_SPIRIT_SMALL";
        }
    }

    public override float SpiritPercent
    {
        get
        {
            // Half of MaxSpirit: 10 grants 5, while the description shows 3.
            return 0.5f;
        }
    }

    public override int SpiritAmount
    {
        get
        {
            return 3;
        }
    }

    public override string InventoryIconName
    {
        get
        {
            return "portrait_small_potion_yellow";
        }
    }

    public override string CombatIconName
    {
        get
        {
            return "button_potion_small_yellow";
        }
    }
}

/// <summary>
/// Sets no icons, so the yellow icons from BaseSpiritPotion are used.
/// </summary>
public class SpiritPotionMedium : BaseSpiritPotion
{
    public override int Price
    {
        get
        {
            return 54;
        }
    }

    public override PotionType TypeOfPotion
    {
        get
        {
            return PotionType.SPIRIT_MEDIUM;
        }
    }

    public override string LocalizationNameId
    {
        get
        {
            return "POTIONDATA_SPIRIT_MEDIUM";
        }
    }

    public override float SpiritPercent
    {
        get
        {
            // MaxSpirit 12 grants 9, while the description shows 5.
            return 0.75f;
        }
    }

    public override int SpiritAmount
    {
        get
        {
            return 5;
        }
    }
}

public class SpiritPotionLarge : BaseSpiritPotion
{
    public override int Price
    {
        get
        {
            return 72;
        }
    }

    public override PotionType TypeOfPotion
    {
        get
        {
            return PotionType.SPIRIT_LARGE;
        }
    }

    public override string LocalizationNameId
    {
        get
        {
            return "POTIONDATA_SPIRIT_LARGE";
        }
    }

    public override float SpiritPercent
    {
        get
        {
            // Fills the pool by its whole MaxSpirit, with the text showing 10.
            return 1f;
        }
    }

    public override int SpiritAmount
    {
        get
        {
            return 10;
        }
    }

    public override string InventoryIconName
    {
        get
        {
            return "potion_yellow_BIG";
        }
    }

    public override string CombatIconName
    {
        get
        {
            return "potion_yellow_big_thumb";
        }
    }
}

// HEAL ALL

public class HealingPotionAllSmall : BaseTeamHealingPotion
{
    public override int Price
    {
        get
        {
            return 36;
        }
    }

    public override PotionType TypeOfPotion
    {
        get
        {
            // HEAL_ALL_SMALL makes IsHealAllPotion true.
            return PotionType.HEAL_ALL_SMALL;
        }
    }

    public override string LocalizationNameId
    {
        get
        {
            return "POTIONDATA_HEAL_ALL_SMALL";
        }
    }

    public override float HealingPercent
    {
        get
        {
            // Each living ally heals half of its own MaxHealth: allies with 80 and 120 health get
            // 40 and 60.
            return 0.5f;
        }
    }

    public override int HealingAmount
    {
        get
        {
            // BaseTeamHealingPotion never reads HealingAmount, so this value does not change the
            // heal.
            return 40;
        }
    }

    public override string InventoryIconName
    {
        get
        {
            return "portrait_small_potion_green_all";
        }
    }

    public override string CombatIconName
    {
        get
        {
            return "button_potion_small_all";
        }
    }
}

public class HealingPotionAllMedium : BaseTeamHealingPotion
{
    public override int Price
    {
        get
        {
            return 54;
        }
    }

    public override PotionType TypeOfPotion
    {
        get
        {
            return PotionType.HEAL_ALL_MEDIUM;
        }
    }

    public override string LocalizationNameId
    {
        get
        {
            return "POTIONDATA_HEAL_ALL_MEDIUM";
        }
    }

    public override float HealingPercent
    {
        get
        {
            // Three quarters per ally: 80 health heals 60.
            return 0.75f;
        }
    }

    public override int HealingAmount
    {
        get
        {
            return 80;
        }
    }

    public override string InventoryIconName
    {
        get
        {
            // Uses the same plain-art style as HealingPotionMedium instead of portrait or BIG
            // icons.
            return "potion_green_medium_all";
        }
    }

    public override string CombatIconName
    {
        get
        {
            return "item_hp_potion_all";
        }
    }
}

public class HealingPotionAllLarge : BaseTeamHealingPotion
{
    public override int Price
    {
        get
        {
            return 72;
        }
    }

    public override PotionType TypeOfPotion
    {
        get
        {
            return PotionType.HEAL_ALL_LARGE;
        }
    }

    public override string LocalizationNameId
    {
        get
        {
            return "POTIONDATA_HEAL_ALL_LARGE";
        }
    }

    public override float HealingPercent
    {
        get
        {
            // Each living ally is healed by its whole MaxHealth.
            return 1f;
        }
    }

    public override int HealingAmount
    {
        get
        {
            return 120;
        }
    }

    public override string InventoryIconName
    {
        get
        {
            return "potion_green_all_BIG";
        }
    }

    public override string CombatIconName
    {
        get
        {
            return "potion_green_big_all_thumb";
        }
    }
}

#endregion
