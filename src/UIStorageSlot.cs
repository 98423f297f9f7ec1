using UnityEngine;

/// <summary>
/// Slot used to visualize a single item within its inventory.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Storage Slot")]
public class UIStorageSlot : UIItemSlot
{
	/// <summary>
	/// Without storage the slot shows nothing, and Replace returns the item unchanged.
	/// </summary>
	public UIItemStorage storage;
	/// <summary>
	/// Index of the item within the storage.
	/// </summary>
	public int slot;

	/// <summary>
	/// Get the inventory item represented by this slot.
	/// </summary>

	override protected InvGameItem observedItem { get { return (storage != null) ? storage.GetItem(slot) : null; } }

	/// <summary>
	/// Item slot can be modified -- equip the specified item.
	/// </summary>

	override protected InvGameItem Replace (InvGameItem item) { return (storage != null) ? storage.Replace(slot, item) : item; }
}
