// Replacement for the NGUI UI library's inventory example UIItemStorage, written from the game's callers: holds up
// to maxItemCount items; on Start it lays out maxRows × maxColumns copies of template and points the game's
// UIStorageSlot on each (found by name, as it lives in the game's own assembly) at its index here.
using System.Collections.Generic;
using UnityEngine;

public class UIItemStorage : MonoBehaviour
{
	public int maxItemCount = 8;
	public int maxRows = 4;
	public int maxColumns = 4;
	public GameObject template;
	public int spacing = 128;
	public int padding = 10;

	List<InvGameItem> mItems = new List<InvGameItem>();

	/// <summary>The items, one entry a slot (null when empty).</summary>
	public List<InvGameItem> items
	{
		get
		{
			while (mItems.Count < maxItemCount) mItems.Add(null);
			return mItems;
		}
	}

	public InvGameItem GetItem(int slot) { return slot >= 0 && slot < items.Count ? mItems[slot] : null; }

	/// <summary>Puts item in the slot and returns the previous one; out of range, returns item unchanged.</summary>
	public InvGameItem Replace(int slot, InvGameItem item)
	{
		if (slot < 0 || slot >= maxItemCount) return item;
		InvGameItem prev = items[slot];
		mItems[slot] = item;
		return prev;
	}

	protected void Start()
	{
		if (template == null) return;
		int count = 0;
		for (int y = 0; y < maxRows; ++y)
		{
			for (int x = 0; x < maxColumns; ++x)
			{
				if (count >= maxItemCount) return;
				GameObject go = NGUITools.AddChild(gameObject, template);
				go.transform.localPosition = new Vector3(padding + (x + 0.5f) * spacing, -padding - (y + 0.5f) * spacing, 0f);
				foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
				{
					if (mb.GetType().Name != "UIStorageSlot") continue;
					mb.GetType().GetField("storage").SetValue(mb, this);
					mb.GetType().GetField("slot").SetValue(mb, count);
				}
				++count;
			}
		}
	}
}
