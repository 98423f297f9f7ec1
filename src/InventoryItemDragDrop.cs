/*
 * Inventory drag item that carries its slot's item while dragged and, on drop, acts based on what
 * it was dropped on. An equipped slot dropped on a party icon uses the equipped item. A normal
 * slot dropped on an equipped slot equips it there, or uses the item when dropped on a party icon.
 */
using UnityEngine;

public class InventoryItemDragDrop : UIDragDropItem
{
	protected override void OnDragDropStart (GameObject clonedFrom)
	{
        // A depth of 10 draws the dragged sprite above the other widgets.
        GetComponent<UISprite>().depth = 10;
		base.OnDragDropStart (clonedFrom);
		// Copies the held item from the slot this object was cloned from, because the release
		// handling reads it from this object.
		GetComponent<InventoryItemSlot>().HoldingItem = clonedFrom.GetComponent<InventoryItemSlot>().HoldingItem;
	}

	protected override void OnDragDropRelease (GameObject surface)
	{
		if (surface != null) {
			InstancedMonoBehaviour<InventoryMenuScreen>.Instance.SetDefaultDescription();
			if (GetComponent<InventoryItemSlot> () && GetComponent<InventoryItemSlot>().IsEquippedSlot) {
				InventoryPartyIcon slot = surface.GetComponent<InventoryPartyIcon>();
				if (slot) {
					//Attempt to equip
					int i =  GetComponent<InventoryItemSlot>().Index;
					InstancedMonoBehaviour<InventoryMenuScreen>.Instance.UseItemFromEquipSlot(i, slot);
				}
			} else {
				InventoryItemSlot slot = surface.GetComponent<InventoryItemSlot>();
				if (slot != null) {
					if (slot.IsEquippedSlot) {
						int i = GetComponent<InventoryItemSlot>().Index;
						int j = slot.Index;

						InstancedMonoBehaviour<InventoryMenuScreen>.Instance.EquipItemToSlot (GetComponent<InventoryItemSlot> (), j);
					}

				} else {
					InventoryPartyIcon portrait = surface.GetComponent<InventoryPartyIcon> ();
					if (portrait) {
						int i = transform.GetComponent<InventoryItemSlot> ().Index;
						InstancedMonoBehaviour<InventoryMenuScreen>.Instance.UseItemFromSlot (i, portrait);
					} 
				}
			}
		}
		// The base release runs after the routing whatever the drop target was, including no
		// target.
		base.OnDragDropRelease (surface);
	}
}
