/*
 * Tracks owned equipment in two forms: a list of instances, each an item ID plus a UID, and a
 * per-ID count map. Instances are added by ID with a fresh UID and filtered by slot and by what
 * the party already wears. They are saved to and loaded from player prefs as "ID^UID" strings.
 * Saving also pushes the count map into the store inventory balances, so the map must be current
 * before Save; UpdateEquipmentCountMap rebuilds it from the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class EquipmentInventory
{
	public List<EquipmentInstance> AllItemsInInventory = new List<EquipmentInstance>();
	/// <summary>
	/// Holds a count per item ID, kept apart from the instance list. AddEquipment and
	/// RemoveEquipment change only this map, and a key is dropped when its count reaches zero.
	/// </summary>
	private Dictionary<string, int> EquipmentCountMap = new Dictionary<string, int>();
	
	public EquipmentInstance GetItemByUID(int uid)
	{
		return AllItemsInInventory.Find(t => t.UID == uid);
	}
	
	public int GetUniqueValidID()
	{
		// Returns the smallest unused positive UID: with UIDs 1, 2 and 4 in use, it returns 3.
		int i = 1;

		while(this.GetItemByUID(i) != null)
		{
			++i;
		}
		
		return i;
	}
	
	/// <summary>
	/// Returim the items in the inventory that the character can equip in the specifed slot
	/// </summary>
	/// <returns>The equippable items.</returns>
	/// <param name="character">Character.</param>
	/// <param name="itemSlot">Item slot.</param>
	/// <param name="equipSlot">Equip slot.</param>
	public List<EquipmentInstance> GetEquippableItems(PlayerCharacter character, EquipmentSlot itemSlot, PlayerEquipSlot equipSlot)
	{
		List<EquipmentInstance> equippable = new List<EquipmentInstance>();
		
		foreach(EquipmentInstance item in AllItemsInInventory)
		{
			bool isEquippable = true;
			
			if(item.ItemData.Slot != itemSlot)
			{
				continue;
			}
			
			// Scans every party character and excludes an item worn by another character. For the
			// given character, only necklace-slot items get per-accessory checks; other slots skip
			// its own equipment, so items it already wears stay listed.
			foreach(PlayerCharacter p in InstancedMonoBehaviour<PlayerTeam>.Instance.GetAllCharacters())
			{
				if(p == character)
				{
					if(itemSlot == EquipmentSlot.NECKLACE_SLOT)
					{
						if(equipSlot == PlayerEquipSlot.ACCESSORY0)
						{
							// An item already in the requested accessory slot stays listed, while
							// one in a different accessory slot of this character is excluded.
							if(character.Equipment.Accessory0 == item)
							{
								isEquippable = true;
								break;
							}
							else if(character.Equipment.Accessory1 == item || p.Equipment.Accessory2 == item)
							{
								isEquippable = false;
								break;
							}
							
						}
						if(equipSlot == PlayerEquipSlot.ACCESSORY1)
						{	
							if(character.Equipment.Accessory1 == item)
							{
								isEquippable = true;
								break;
							}
							else if(character.Equipment.Accessory0 == item || p.Equipment.Accessory2 == item)
							{
								isEquippable = false;
								break;
							}
						}
						if(equipSlot == PlayerEquipSlot.ACCESSORY2)
						{	
							if(character.Equipment.Accessory2 == item)
							{
								isEquippable = true;
								break;
							}
							else if(character.Equipment.Accessory0 == item || p.Equipment.Accessory1 == item)
							{
								isEquippable = false;
								break;
							}
						}
					}
					else
						continue;
				}	
					
				if(p.Equipment.ItemEquipped(item))
				{
					isEquippable = false;
					break;
				}
			}
			
			if(isEquippable)
			{
				equippable.Add(item);
			}
		}
		return equippable;
	}
	
	public int GetInventoryEquipmentCount(string id)
	{
		if(!EquipmentCountMap.ContainsKey(id))
		{
			return 0;
		}
		return EquipmentCountMap[id];
	}
	
	public void AddEquipment(string id)
	{
		if(!EquipmentCountMap.ContainsKey(id))
		{
			EquipmentCountMap.Add(id, 0);
		}
		EquipmentCountMap[id]++;
	}
	
	public void RemoveEquipment(string id)
	{
		if(!EquipmentCountMap.ContainsKey(id))
		{
			return;
		}
		EquipmentCountMap[id]--;
		
		if(EquipmentCountMap[id] == 0)
		{
			EquipmentCountMap.Remove(id);
		}
	}
	
	public void UpdateEquipmentCountMap()
	{
		EquipmentCountMap.Clear();
		
		foreach(EquipmentInstance i in AllItemsInInventory)
		{
			string serialized = i.ID + "^" + i.UID;
			Debug.Log("Owned: " + i.ID);
			if(!EquipmentCountMap.ContainsKey(i.ID))
			{
				EquipmentCountMap.Add(i.ID, 0);
			}
			EquipmentCountMap[i.ID]++;
		}
	}
	
	public void Save()
	{
		List<string> s = new List<string>();
		Dictionary<string, int> count = new Dictionary<string, int>();
		
		foreach(EquipmentInstance i in AllItemsInInventory)
		{
			string serialized = i.ID + "^" + i.UID;
			
			Debug.Log("Saved item: " + serialized);
			
			if(!count.ContainsKey(i.ID))
			{
				count.Add(i.ID, 0);
			}
			
			count[i.ID]++;
			s.Add(serialized);
		}
		
		PlayerPrefsX.SetStringArray("PlayerInventoryEquipmentItems", s.ToArray());
		
		foreach(KeyValuePair<string, int> kvp in EquipmentCountMap)
		{
			//We need to re-register our whole inventory because the "count" is determined by the InStore balance of the item
			int difference = kvp.Value - Soomla.Store.StoreInventory.GetItemBalance(kvp.Key);
			// For example, a map count of 3 with a store balance of 1 gives 2 to the store, a
			// count of 1 with a balance of 3 takes 2, and equal values take 0. IDs absent from the
			// map keep their store balance.
			if(difference > 0)
			{
				Soomla.Store.StoreInventory.GiveItem(kvp.Key, difference);
			}
			else
			{
				Soomla.Store.StoreInventory.TakeItem(kvp.Key, -difference);
			}
		}
	}
	
	public void Load()
	{
		string[] items = PlayerPrefsX.GetStringArray("PlayerInventoryEquipmentItems");
		foreach(string s in items)
		{
			// Each entry must hold an ID and a UID separated by '^'; a missing or non-numeric UID
			// part throws. Entries are appended without clearing the list, and the count map is
			// not rebuilt here.
			string[] split = s.Split('^');
			string id = split[0];
			int uid = System.Convert.ToInt32(split[1]);
			
			AllItemsInInventory.Add(new EquipmentInstance(id, uid));
		}
	}
	
	public EquipmentInstance AddItemByID(string id)
	{
		EquipmentInstance item = new EquipmentInstance(id, GetUniqueValidID());
		
		// Unique slot types keep one instance per ID: a repeat returns the held instance, and the
		// newly computed UID goes unused.
		if(item.ItemData.IsUniqueItemType())
		{
			EquipmentInstance instance = AllItemsInInventory.Find(x=>x.ID == id);
			if(instance == null)
			{
				AllItemsInInventory.Add(item);
				return item;
			}
			
			return instance;
			
		}
		AllItemsInInventory.Add((item));
		return item;
	}
		
	public class EquipmentInstance
	{
		public string ID;
		public int UID;
		
		public EquipmentInstance(ItemDatabase.ItemData itemData, int uniqueValidID)
		{
			UID = uniqueValidID;
			ID = itemData.ID;
		}
		
		public EquipmentInstance(string id, int uid)
		{
			ID = id;
			UID = uid;
		}
		
		public ItemDatabase.ItemData ItemData
		{
			get
			{
				// Resolved on each access, and null when the ID is not in the database.
				return LevelScript.ItemDatabase.Get(ID);
			}
		}
		
	}
		
}
