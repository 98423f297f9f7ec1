using UnityEngine;

/// <summary>
/// Slot used to visualize the currently equipped item on the player.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Equipment Slot")]
public class UIEquipmentSlot : UIItemSlot
{
	/// <summary>
	/// Without equipment the slot shows nothing, and Replace returns the item unchanged, so nothing
	/// is equipped.
	/// </summary>
	public InvEquipment equipment;
	public InvBaseItem.Slot slot;

	/// <summary>
	/// Get the inventory item represented by this slot.
	/// </summary>

	override protected InvGameItem observedItem
	{
		get
		{
			return (equipment != null) ? equipment.GetItem(slot) : null;
		}
	}

	/// <summary>
	/// Item slot can be modified -- equip the specified item.
	/// </summary>

	override protected InvGameItem Replace (InvGameItem item) { return (equipment != null) ? equipment.Replace(slot, item) : item; }
}
