// Replacement for the NGUI UI library's inventory example InvEquipment, written from the game's callers: one item
// per slot; equipping shows the item's attachment on the game's InvAttachmentPoint of that slot (found by name,
// as that class lives in the game's own assembly).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class InvEquipment : MonoBehaviour
{
	InvGameItem[] mItems;
	List<MonoBehaviour> mAttachments;

	/// <summary>Puts the item in its template's slot; returns the item it replaced (or the item itself when refused).</summary>
	public InvGameItem Equip(InvGameItem item)
	{
		if (item == null) return null;
		InvBaseItem baseItem = item.baseItem;
		if (baseItem != null) return Replace(baseItem.slot, item);
		Debug.LogWarning("Can't resolve the item ID of " + item.baseItemID);
		return item;
	}

	/// <summary>Puts item (or nothing) in the slot and returns the previous one; an item of another slot is refused
	/// (returned unchanged).</summary>
	public InvGameItem Replace(InvBaseItem.Slot slot, InvGameItem item)
	{
		InvBaseItem baseItem = item != null ? item.baseItem : null;
		if (slot == InvBaseItem.Slot.None)
		{
			if (item != null) Debug.LogWarning("Can't equip \"" + item.name + "\" because it doesn't specify an item slot");
			return item;
		}
		if (baseItem != null && baseItem.slot != slot) return item;
		if (mItems == null) mItems = new InvGameItem[(int)InvBaseItem.Slot._LastDoNotUse];
		InvGameItem prev = mItems[(int)slot - 1];
		mItems[(int)slot - 1] = item;

		if (mAttachments == null)
		{
			mAttachments = new List<MonoBehaviour>();
			foreach (MonoBehaviour mb in GetComponentsInChildren<MonoBehaviour>())
				if (mb.GetType().Name == "InvAttachmentPoint") mAttachments.Add(mb);
		}
		foreach (MonoBehaviour ip in mAttachments)
		{
			if (ip == null) continue;
			Type t = ip.GetType();
			FieldInfo slotField = t.GetField("slot");
			if (slotField == null || (InvBaseItem.Slot)slotField.GetValue(ip) != slot) continue;
			GameObject go = t.GetMethod("Attach").Invoke(ip, new object[] { baseItem != null ? baseItem.attachment : null }) as GameObject;
			if (baseItem != null && go != null)
			{
				Renderer ren = go.GetComponent<Renderer>();
				if (ren != null) ren.material.color = baseItem.color;
			}
		}
		return prev;
	}

	public InvGameItem GetItem(InvBaseItem.Slot slot)
	{
		if (slot == InvBaseItem.Slot.None || mItems == null) return null;
		int index = (int)slot - 1;
		return index < mItems.Length ? mItems[index] : null;
	}
}
