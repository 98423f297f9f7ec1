/*
 * Equipment slot component whose Initialize, taking an item name and equipped flag, has no effect.
 */
using UnityEngine;

public class InventoryEquipmentItemSlot : MonoBehaviour {

	public void Initialize(string itemName, bool equipped)
	{
	}
}
