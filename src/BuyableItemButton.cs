/*
 * Shows one store entry holding either an equipment instance or a potion item, and fills its name
 * and price labels from whichever was set last.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyableItemButton : MonoBehaviour {

    public Text NameText;
    public Text PriceText;
    public Image GemSprite;

    public bool IsEquipment
    {
        get { return !(Equipment == null); }
    }
    public EquipmentInventory.EquipmentInstance Equipment;
    public Item Potion;

    public string StoreID
    {
        // Gives the equipment's ID when equipment is held and otherwise the potion's localization
        // name id, so one of the two must have been set.
        get { return IsEquipment ? Equipment.ID : Potion.LocalizationNameId; }
    }

    public void SetButton(EquipmentInventory.EquipmentInstance equipment)
    {
        Potion = null;
        Equipment = equipment;
        NameText.text = equipment.ItemData.Name;
        PriceText.text = equipment.ItemData.Price.ToString();
    }

    public void SetButton(Item potion)
    {
        Potion = potion;
        Equipment = null;
        NameText.text = potion.Name;
        PriceText.text = potion.Price.ToString();
    }
}
