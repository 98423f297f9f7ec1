/*
 * Holds the six items a character wears and keeps the owner's equipment bonus totals in step with
 * them. Equipping goes through UpdateStats, which subtracts the old item's bonuses and adds the
 * new item's, so the totals on CombatChallengeData match the worn items as long as every change
 * passes through these methods. SetOwner has to be called before any equip, unequip or load,
 * because the stat methods read playerCharacter. InitializeFromLoadedData resolves saved item ids
 * through the player inventory and then adds each worn item's bonuses.
 */
using System;
using System.Collections;
using Equipment = EquipmentInventory.EquipmentInstance;


/// <summary>
/// Manages a character's equipment.
/// </summary>
public class CharacterEquipment
{
    /// <summary>
    /// These slots are public, but assigning to them directly skips the stat update, so UpdateStats
    /// has to be called alongside any such assignment.
    /// </summary>
    public Equipment Weapon;
    public Equipment Armor;
    public Equipment Helmet;
    public Equipment Accessory0;
    public Equipment Accessory1;
    public Equipment Accessory2;

    /// <summary>
    /// The owner whose bonus totals are changed; it is null until SetOwner runs, and applying or
    /// removing stats for a non-null item before then throws.
    /// </summary>
    PlayerCharacter playerCharacter;

    public CharacterEquipment()
    {
    }

    public void SetOwner(PlayerCharacter c)
    {
        playerCharacter = c;
    }

    /// <summary>
    /// Compares by reference across all six slots, and returns false for null even when some slots
    /// are empty.
    /// </summary>
    public bool ItemEquipped(Equipment item)
    {
        if (item == null)
        {
            return false;
        }

        return
            Weapon == item ||
            Armor == item ||
            Helmet == item ||
            Accessory0 == item ||
            Accessory1 == item ||
            Accessory2 == item;
    }

    /// <summary>
    /// Any slot value outside the six cases falls through to the throw.
    /// </summary>
    public Equipment GetEquippedItemForSlot(PlayerEquipSlot slot)
    {
        switch (slot)
        {
            case PlayerEquipSlot.WEAPON:
                return Weapon;

            case PlayerEquipSlot.ARMOR:
                return Armor;

            case PlayerEquipSlot.HELMET:
                return Helmet;

            case PlayerEquipSlot.ACCESSORY0:
                return Accessory0;

            case PlayerEquipSlot.ACCESSORY1:
                return Accessory1;

            case PlayerEquipSlot.ACCESSORY2:
                return Accessory2;
        }

        throw new ArgumentOutOfRangeException("slot");
    }

    /// <summary>
    /// Subtracts the bonuses of the item passed in, not of whatever the slot holds, so callers have
    /// to pass the slot's current item; an unknown slot only logs an error, unlike EquipItem, which
    /// throws.
    /// </summary>
    public void UnequipItem(Equipment showingItem, PlayerEquipSlot slot)
    {
        UpdateStats(showingItem, null);

        switch (slot)
        {
            case PlayerEquipSlot.WEAPON:
                Weapon = null;
                break;

            case PlayerEquipSlot.ARMOR:
                Armor = null;
                break;

            case PlayerEquipSlot.HELMET:
                Helmet = null;
                break;

            case PlayerEquipSlot.ACCESSORY0:
                Accessory0 = null;
                break;

            case PlayerEquipSlot.ACCESSORY1:
                Accessory1 = null;
                break;

            case PlayerEquipSlot.ACCESSORY2:
                Accessory2 = null;
                break;
            default:
                UnityEngine.Debug.LogError("Slot type not found: "+slot.ToString());
                break;
        }
    }

    /// <summary>
    /// Moves the stats from the slot's current item to the new one before storing it. Example: a
    /// weapon with +3 strength is replaced by one with +5, giving subtract 3, add 5, a net +2.
    /// Passing null empties the slot and removes its bonuses.
    /// </summary>
    public void EquipItem(Equipment showingItem, PlayerEquipSlot slot)
    {
        switch (slot)
        {
            case PlayerEquipSlot.WEAPON:
                UpdateStats(Weapon, showingItem);
                Weapon = showingItem;
                break;

            case PlayerEquipSlot.ARMOR:
                UpdateStats(Armor, showingItem);
                Armor = showingItem;
                break;

            case PlayerEquipSlot.HELMET:
                UpdateStats(Helmet, showingItem);
                Helmet = showingItem;
                break;

            case PlayerEquipSlot.ACCESSORY0:
                UpdateStats(Accessory0, showingItem);
                Accessory0 = showingItem;
                break;

            case PlayerEquipSlot.ACCESSORY1:
                UpdateStats(Accessory1, showingItem);
                Accessory1 = showingItem;
                break;

            case PlayerEquipSlot.ACCESSORY2:
                UpdateStats(Accessory2, showingItem);
                Accessory2 = showingItem;
                break;

            default:
                throw new ArgumentOutOfRangeException("slot");
        }
    }

    /// <summary>
    /// Adds each of the item's six bonus values to the matching equipment total; a null item is
    /// ignored.
    /// </summary>
    void ApplyStats(Equipment item)
    {
        if (item == null)
        {
            return;
        }

        playerCharacter.CombatChallengeData.StrengthBonusFromEquipment += item.ItemData.StrengthBonus;
        playerCharacter.CombatChallengeData.SpeedBonusFromEquipment += item.ItemData.SpeedBonus;
        playerCharacter.CombatChallengeData.IntellectBonusFromEquipment += item.ItemData.IntellectBonus;
        playerCharacter.CombatChallengeData.DefenseBonusFromEquipment += item.ItemData.DefenseBonus;
        playerCharacter.CombatChallengeData.CriticalStrikeChanceBonusFromEquipment += item.ItemData.IncreaseCriticalStrikeChance;
        playerCharacter.CombatChallengeData.EvadeChanceBonusFromEquipment += item.ItemData.IncreasEvadeChance;
    }

    /// <summary>
    /// Mirrors ApplyStats by subtracting the same six values, so applying and then removing one
    /// item leaves the totals unchanged.
    /// </summary>
    void RemoveStats(Equipment item)
    {
        if (item == null)
        {
            return;
        }

        playerCharacter.CombatChallengeData.StrengthBonusFromEquipment -= item.ItemData.StrengthBonus;
        playerCharacter.CombatChallengeData.SpeedBonusFromEquipment -= item.ItemData.SpeedBonus;
        playerCharacter.CombatChallengeData.IntellectBonusFromEquipment -= item.ItemData.IntellectBonus;
        playerCharacter.CombatChallengeData.DefenseBonusFromEquipment -= item.ItemData.DefenseBonus;
        playerCharacter.CombatChallengeData.CriticalStrikeChanceBonusFromEquipment -= item.ItemData.IncreaseCriticalStrikeChance;
        playerCharacter.CombatChallengeData.EvadeChanceBonusFromEquipment -= item.ItemData.IncreasEvadeChance;
    }

    /// <summary>
    /// Either argument may be null: a null old item stands for an empty slot and a null new item
    /// for a slot being emptied. The removal runs before the addition.
    /// </summary>
    public void UpdateStats(Equipment oldItem, Equipment newItem)
    {
        if (oldItem != null)
        {
            RemoveStats(oldItem);
        }
        if (newItem != null)
        {
            ApplyStats(newItem);
        }
    }

    public void InitEquipmentStats()
    {
    }

    /// <summary>
    /// Expects a map from the keys weapon, armor, helmet, acc0, acc1 and acc2 to item uids. A
    /// missing key or an id of zero or below leaves that slot as it was. Bonuses are added after
    /// all slots are resolved and nothing is removed first, so any slot already worn before the
    /// call adds its bonuses a second time.
    /// </summary>
    public void InitializeFromLoadedData(IDictionary equipment)
    {
        int nWeapon = LoadItemWrapper(equipment, "weapon");
        if (nWeapon > 0)
        {
            // If this returns null the slot becomes empty, and ApplyStats later skips it.
            Weapon = PlayerInventory.Instance.EquipmentInventory.GetItemByUID(nWeapon);
        }

        int nArmor = LoadItemWrapper(equipment, "armor");
        if (nArmor > 0)
        {
            Armor = PlayerInventory.Instance.EquipmentInventory.GetItemByUID(nArmor);
        }

        int nHelmet = LoadItemWrapper(equipment, "helmet");
        if (nHelmet > 0)
        {
            Helmet = PlayerInventory.Instance.EquipmentInventory.GetItemByUID(nHelmet);
        }

        int nAcc0 = LoadItemWrapper(equipment, "acc0");
        if (nAcc0 > 0)
        {
            Accessory0 = PlayerInventory.Instance.EquipmentInventory.GetItemByUID(nAcc0);
        }

        int nAcc1 = LoadItemWrapper(equipment, "acc1");
        if (nAcc1 > 0)
        {
            Accessory1 = PlayerInventory.Instance.EquipmentInventory.GetItemByUID(nAcc1);
        }

        int nAcc2 = LoadItemWrapper(equipment, "acc2");
        if (nAcc2 > 0)
        {
            Accessory2 = PlayerInventory.Instance.EquipmentInventory.GetItemByUID(nAcc2);
        }

        //Update the stats of each piece of equipment
        ApplyStats(Weapon);
        ApplyStats(Armor);
        ApplyStats(Helmet);
        ApplyStats(Accessory0);
        ApplyStats(Accessory1);
        ApplyStats(Accessory2);
    }

    /// <summary>
    /// Returns 0 for an absent key so that the caller's &gt; 0 check skips the slot.
    /// Convert.ToInt32 accepts boxed numbers and numeric strings, so a stored long 12 and the
    /// string "12" both give 12; it throws on text that is not numeric.
    /// </summary>
    private int LoadItemWrapper(IDictionary equipment, string key)
    {
        if (equipment.Contains(key))
        {
            return Convert.ToInt32(equipment[key]);
        }
        return 0;
    }
}
