using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// This script is strictly for demonstration purposes and can be removed without any adverse effects.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	void OnClick ()
	{
		if (equipment == null) return;
		// Only the first database list is drawn from.
		List<InvBaseItem> items = InvDatabase.list[0].items;
		if (items.Count == 0) return;
		int qualityRange = 12;

		// Pick a random item. All items have equal chance of being chosen
		int rnd = Random.Range(0, items.Count);
		InvBaseItem template = items[rnd];

		// Create the item at the specified level and equip it
		InvGameItem item = new InvGameItem(rnd, template);
		// The int overload of Random.Range excludes its max, so quality falls in 0..11.
		item.quality = (InvGameItem.Quality)Random.Range(0, qualityRange);
		item.itemLevel = NGUITools.RandomRange(template.minItemLevel, template.maxItemLevel);
		equipment.Equip(item);
	}
}
