using UnityEngine;

/// <summary>
/// Attach to an object to equip specified items on start. Useful for testing and demo purposes.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	public int[] itemIDs;

	void Start ()
	{
		// Null or empty lists equip nothing, but the component is still destroyed.
		if (itemIDs != null && itemIDs.Length > 0)
		{
			InvEquipment equipment = GetComponent<InvEquipment>();
			if (equipment == null) equipment = gameObject.AddComponent<InvEquipment>();
			int qualityRange = 12;

			for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
			{
				int itemID = itemIDs[i];
				// Unknown IDs are logged and skipped; the rest still get equipped.
				InvBaseItem template = InvDatabase.FindByID(itemID);

				if (template != null)
				{
					InvGameItem item = new InvGameItem(itemID, template);
					// The int overload of Random.Range excludes its max, so quality falls in
					// 0..11.
					item.quality = (InvGameItem.Quality)Random.Range(0, qualityRange);
					item.itemLevel = NGUITools.RandomRange(template.minItemLevel, template.maxItemLevel);
					equipment.Equip(item);
				}
				else Debug.LogWarning("Can't resolve the item ID of " + itemID);
			}
		}
		// This functionality is no longer needed
		Destroy(this);
	}
}
