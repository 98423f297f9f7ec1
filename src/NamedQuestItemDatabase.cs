/*
 * Loads the "_NamedQuestItems" asset from Resources on first use and caches it statically. It
 * builds NamedQuestItem objects from that asset's Data list. GetItem takes the first entry whose
 * ID matches, and logs an error and returns null when none does.
 */
using System.Collections.Generic;
using UnityEngine;

public class NamedQuestItemDatabase : MonoBehaviour
{
	private static NamedQuestItemDatabase database;

	public List<NamedQuestItemData> Data;

	public static void Load()
	{
		if (!(database != null))
		{
			database = Resources.Load<NamedQuestItemDatabase>("_NamedQuestItems");
		}
	}

	public static NamedQuestItem GetItem(string customItemID)
	{
		if (database == null)
		{
			Load();
		}
		NamedQuestItemData namedQuestItemData = database.Data.Find((NamedQuestItemData t) => t.ID == customItemID);
		if (namedQuestItemData != null)
		{
			return new NamedQuestItem(namedQuestItemData);
		}
		Debug.LogError("Invalid named quest item: " + customItemID);
		return null;
	}
}
