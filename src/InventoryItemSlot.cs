/*
 * Shows one inventory item and passes pointer events to the inventory screen. Hover and click show
 * its description, and leaving restores the default. A double-click on an equipped slot clears it
 * and unequips. SetItem draws the icon and count, or hides an empty slot.
 */
using UnityEngine;

public class InventoryItemSlot : MonoBehaviour 
{
	public UISprite IconSprite;
	public UILabel	CountLabel;
	public int Index;

	public bool IsEquippedSlot;
	
	void Start () 
	{

	}
	void OnHover(bool over)
	{
		if (over)
		{
			InstancedMonoBehaviour<InventoryMenuScreen>.Instance.SetDescription(this);
		}
		else
			InstancedMonoBehaviour<InventoryMenuScreen>.Instance.SetDefaultDescription();
				
	}
	void OnClick()
	{
		InstancedMonoBehaviour<InventoryMenuScreen>.Instance.SetDescription(this);
	}
	void OnDoubleClick()
	{
		//Item clicked on twice
		if (IsEquippedSlot) {
			//if unequipping.. set to no item
			HoldingItem = null;
			// The screen is told which equipped index to clear.
			InstancedMonoBehaviour<InventoryMenuScreen>.Instance.UnequipSlot (Index);
		} else 
		{
			//It's not a usable item for equipped item slots
		}
	}

	public Item HoldingItem;
	public void SetItem(Item item)
	{
        HoldingItem = item;
        // An empty equipped slot stays visible with a blank icon, while an empty normal slot hides
        // its parent object.
        if (item == null)
        {
            if (IsEquippedSlot)
            {
                IconSprite.spriteName = string.Empty;
            }
            else
            {
	            transform.parent.gameObject.SetActive(false);
            }
        }
        else
        {
			transform.parent.gameObject.SetActive(true);
			// Named quest items cannot be dragged, use their own icon and show no count.
			if (item is NamedQuestItem) {
				NamedQuestItem noteSpecificItem = (NamedQuestItem) item;
				GetComponent<InventoryItemDragDrop>().enabled = false;
				IconSprite.spriteName = noteSpecificItem.NamedQuestItemData.Icon;
				IconSprite.width = 75;

				if (CountLabel) {
					CountLabel.enabled = false;
				}

			}
			else {
				GetComponent<InventoryItemDragDrop>().enabled = true;
				IconSprite.spriteName = item.InventoryIconName;
				IconSprite.width = 75;

				if (CountLabel) {
					// The count shows how many of this item PlayerInventory still holds.
					var countInInventory = InstancedMonoBehaviour<PlayerInventory>.Instance.ItemCountLeftInInventory (item);
					CountLabel.text = countInInventory.ToString ();
					CountLabel.enabled = true;
				}
			}
		}
    }
}
