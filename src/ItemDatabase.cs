/*
 * Holds the item definitions assigned to the Data list, looks them up by ID and offers an editor
 * context-menu check for duplicate IDs. Each ItemData carries an item's slot, bonuses and
 * localization settings.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemDatabase : MonoBehaviour
{

	[System.Serializable]
	public class ItemData
	{
		public string ID;
		public int Price = -1;
		public EquipmentSlot Slot = EquipmentSlot.ARMOR;
		public string LocalizationID;
		public string Name;
		public string Description;
		public string IconSpriteName;
		public string[] localizationParameters = new string[0];
		public int StrengthBonus;
		
		public int SpeedBonus;
		
		public int IntellectBonus;
		
		public int DefenseBonus;
		public int Level;
		
		public int LevelRequirement;
		[Range(0, 100)]
		public float IncreaseCriticalStrikeChance;
		[Range(0, 100)]
		public float IncreasEvadeChance;
		public int MinBonusDamage;
		public int MaxBonusDamage;
		public int MinSpellDamage;
		public int MaxSpellDamage;
		
		public bool IsUniqueItemType()
		{
			// These are the slot types for which EquipmentInventory.AddItemByID keeps at most one
			// instance per ID.
			return Slot == EquipmentSlot.JITTE ||
				Slot == EquipmentSlot.KERCHIEF_SLOT ||
				Slot == EquipmentSlot.KNUCKLES ||
				Slot == EquipmentSlot.STAFF;
		}
		public string LocalizedName
		{
			get
			{
				// Falls back to the raw ID when no localized text exists. Either result is then
				// used as a format string: "{0} Staff" with parameters ["Oak"] gives "Oak Staff".
				bool contains = LocalizationData.HasIndexData(LocalizationID, 0, LocalizationData.SafeGetLanguage);
				string s = ID;
				if (contains)
				{
					s = LocalizationData.GetIndexData(LocalizationID, 0);
				}
				return string.Format(s, localizationParameters);
			}
		}
	}
	public List<ItemData> Data;
	
	public ItemData Get(string id)
	{
		// Scans linearly and returns the first match, or null for an unknown ID.
		return Data.Find(t=>t.ID == id);
	}
	
	[ContextMenu("Validate IDs")]
	void validateIDS()
	{
		bool noDuplicates = true;
		foreach(ItemData i in Data)
		{
			ItemData local = i;
			
			ItemData foundItem  = Data.Find(t=>t.ID == local.ID && t != local);
			
			if(foundItem != null)
			{
				noDuplicates = false;
				Debug.LogError("Found multiple items with ID: " + local.ID);
			}
		}
		if(noDuplicates)
			Debug.Log("No duplicate IDs!");
	}
}
