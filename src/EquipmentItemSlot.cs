/*
 * One equipment cell in the stats menu, either a typed character slot or an untyped (NONE)
 * inventory cell. It holds an EquipmentInstance and shows its icon and level badge. A static
 * CurrentlySelectedSlot keeps only one slot's name, description and glow shown at a time. SetItem
 * changes the visuals and, for typed slots, unequips the old item and equips the new one on the
 * selected character. It then saves and refreshes the attribute submenu. EquipmentItem drags and
 * EquipmentSlotsPanel both fill slots through it.
 */
using UnityEngine;

public class EquipmentItemSlot : UIDragDropContainer
{
    public UISprite LevelIndicatorBox;

    public UILabel LevelIndicatorText;

    public UISprite IconSprite;

    /// <summary>
    /// NONE accepts any equipment and never touches the character's gear.
    /// </summary>
    public EquipmentSlot SlotType = EquipmentSlot.NONE;

    public PlayerEquipSlot PlayerEquipmentSlotType;

    public EquipmentInventory.EquipmentInstance Equipment;

    private bool _isSelected;

    /// <summary>
    /// Shared by every slot, so selecting one slot can deselect another.
    /// </summary>
    public static EquipmentItemSlot CurrentlySelectedSlot = null;

    public bool HasItem()
    {
        return Equipment != null;
    }

    public void OnClick()
    {
        // Clicking an empty slot or one already selected does nothing.
        if (Equipment != null && !_isSelected)
        {
            if (CurrentlySelectedSlot != null)
            {
                // Deselects the previous slot first, so its info and glow are cleared before this
                // slot's are shown.
                CurrentlySelectedSlot.Deselect();
            }
            CurrentlySelectedSlot = this;
            InstancedMonoBehaviour<ItemSelectedObjects>.Instance.Name.text = Equipment.ItemData.Name;
            InstancedMonoBehaviour<ItemSelectedObjects>.Instance.Description.text = Equipment.ItemData.Description;
            InstancedMonoBehaviour<ItemSelectedObjects>.Instance.SelectedItemGlow.gameObject.SetActive(true);
            InstancedMonoBehaviour<ItemSelectedObjects>.Instance.SelectedItemGlow.transform.position = base.transform.position;
            LevelIndicatorBox.transform.localPosition = new Vector3(25f, -25f, 0f);
            _isSelected = true;
        }
    }

    public void Deselect()
    {
        if (Equipment != null && _isSelected)
        {
            Debug.Log("Deselecting");
            InstancedMonoBehaviour<ItemSelectedObjects>.Instance.Name.text = string.Empty;
            InstancedMonoBehaviour<ItemSelectedObjects>.Instance.Description.text = string.Empty;
            InstancedMonoBehaviour<ItemSelectedObjects>.Instance.SelectedItemGlow.gameObject.SetActive(false);
            LevelIndicatorBox.transform.localPosition = new Vector3(25f, -25f, 0f);
            _isSelected = false;
        }
    }

    public bool IsEquipmentTypeCompatible(EquipmentInventory.EquipmentInstance equipment)
    {
        // An untyped slot accepts a helmet, while a HELMET slot rejects armor.
        return SlotType == EquipmentSlot.NONE || SlotType == equipment.ItemData.Slot;
    }

    public void SetItem(EquipmentInventory.EquipmentInstance equipment, bool shouldUnequip)
    {
        // The old item is unequipped only when the caller asks, the slot is typed and it held
        // something.
        if (shouldUnequip && SlotType != EquipmentSlot.NONE && Equipment != null)
        {
            InstancedMonoBehaviour<StatsMenuBase>.Instance.SelectedCharacter.Equipment.UnequipItem(Equipment, PlayerEquipmentSlotType);
            InstancedMonoBehaviour<StatsMenuBase>.Instance.SelectedCharacter.SaveEquipmentData();
            Object.FindObjectOfType<StatsSubMenuAttributes>().SwitchedCharacter(InstancedMonoBehaviour<StatsMenuBase>.Instance.SelectedCharacter);
        }
        if (equipment == null)
        {
            Equipment = null;
            // An empty slot shows a per-type placeholder icon, and an untyped slot shows no
            // sprite.
            switch (SlotType)
            {
                case EquipmentSlot.JITTE:
                    IconSprite.spriteName = "icon_equip_weapon_nate_empty";
                    break;
                case EquipmentSlot.STAFF:
                    IconSprite.spriteName = "icon_equip_weapon_tlob_empty";
                    break;
                case EquipmentSlot.ARMOR:
                    IconSprite.spriteName = "icon_equip_armor_empty";
                    break;
                case EquipmentSlot.HELMET:
                    IconSprite.spriteName = "icon_equip_helmet_empty";
                    break;
                case EquipmentSlot.ACCESSORY:
                    IconSprite.spriteName = "icon_equip_accessory_empty";
                    break;
                case EquipmentSlot.KNUCKLES:
                    IconSprite.spriteName = "icon_equip_mya_empty";
                    break;
                case EquipmentSlot.KERCHIEF_SLOT:
                    IconSprite.spriteName = "icon_equip_ixvanix_empty";
                    break;
                default:
                    IconSprite.spriteName = string.Empty;
                    break;
            }

            LevelIndicatorBox.gameObject.SetActive(false);
        }
        else
        {
            // An incompatible item is logged but still placed.
            if (!IsEquipmentTypeCompatible(equipment))
            {
                Debug.LogError("Setting item into slot of incompatible type: Item:" + equipment.ItemData.Slot + "-Slot: " + SlotType);
            }
            Equipment = equipment;
            IconSprite.spriteName = equipment.ItemData.IconSpriteName;
            IconSprite.GetComponent<EquipmentItem>().cloneOnDrag = true;
            if (equipment.ItemData.Level > 0)
            {
                LevelIndicatorBox.gameObject.SetActive(true);
                LevelIndicatorText.text = "+" + equipment.ItemData.Level;
                _isSelected = false;
            }
            else
            {
                LevelIndicatorBox.gameObject.SetActive(false);
            }
            // Typed slots equip every non-null item they receive, whatever shouldUnequip is.
            if (SlotType != EquipmentSlot.NONE)
            {
                InstancedMonoBehaviour<StatsMenuBase>.Instance.SelectedCharacter.Equipment.EquipItem(Equipment, PlayerEquipmentSlotType);
                InstancedMonoBehaviour<StatsMenuBase>.Instance.SelectedCharacter.SaveEquipmentData();
                Object.FindObjectOfType<StatsSubMenuAttributes>().SwitchedCharacter(InstancedMonoBehaviour<StatsMenuBase>.Instance.SelectedCharacter);
            }
        }
        // The button's normal sprite is kept equal to the icon, so the button state keeps showing
        // the current item.
        IconSprite.GetComponent<UIButton>().normalSprite = IconSprite.spriteName;
        LevelIndicatorBox.transform.localPosition = new Vector3(25f, -25f, 0f);
    }

}
