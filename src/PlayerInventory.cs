/*
 * Keeps the player's consumable items, three quick-use slots, quest items, spirit and gems, and
 * wraps an EquipmentInventory. Items stack by runtime type, and a bought item may also fill the
 * first free slot. Slots refer to stack objects, so one stack can fill several slots only while
 * its count covers them, and removing copies trims slots that no longer fit. SaveLevelData and
 * LoadLevelData persist items, slots, equipment and spirit through player prefs, and loading runs
 * once per instance.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Stores the player inventory
/// </summary>
public class PlayerInventory : InstancedMonoBehaviour<PlayerInventory>
{
	public int SavedSpirit;
	public int CurrentSpirit;

	public EquipmentInventory EquipmentInventory = new EquipmentInventory();

	private bool _hasInventoryBeenLoaded = false;

	public int MaxSpirit = 10;
	public int SpiritGainedPerAttackTaken = 1;
	public int SpiritGainedPerAttackDone = 1;
	
	public List<Item> Items = new List<Item>();
	/// <summary>
	/// Quick-use slots whose entries are references into Items; the same stack may appear in more
	/// than one slot.
	/// </summary>
	public Item[] EquippedItems = new Item[0x3];
	/// <summary>
	/// Per-slot used flags, parallel to EquippedItems; RemovedUsedEquippedItems reads them and
	/// ResetEquippedItems clears them.
	/// </summary>
	public bool[] EquippedItemsUsed = new bool[0x3];
	private int _gemsOwned = 0;
	public List<NamedQuestItem> questItems;

	
	public PlayerInventory()
	{
		
	}

	void Start()
	{
		// The spirit cap follows party size: four characters give 30, three give 20 and any other
		// count gives 10.
		switch(InstancedMonoBehaviour<PlayerTeam>.Instance.GetAllCharacters().Length)
		{
		case 4:
			MaxSpirit = 30;
			break;
		case 3:
			MaxSpirit = 20;
			break;
		default:
			MaxSpirit = 10;
			break;
		}
		
	}
	
	public void GainSpirit(int amount = 1)
	{
		// For example, 28 spirit plus 5 with a cap of 30 gives 30, and a negative amount cannot
		// drop it below 0.
		CurrentSpirit = Mathf.Clamp(CurrentSpirit + amount, 0, MaxSpirit);
	}
	
	public bool HasEnoughSpirit(int cost)
	{
		Debug.Log("Current Spirit: " + CurrentSpirit + " Cost of Ability: " + cost);
		return CurrentSpirit >= cost;
		
	}
	
	public void RemoveSpirit(int amount)
	{
		CurrentSpirit -= amount;
		
		if(CurrentSpirit < 0)
		{
			CurrentSpirit = 0;
		}
	}
	
	public void GiveGems(int amount)
	{
		_gemsOwned += amount;
	}
	
	public int GetGemCount()
	{
		return _gemsOwned;
	}
	
	public int FullEquipSlots
	{
		get
		{
			int num = 0;
			for (int i = 0; i < 0x3; i++)
			{
				if (EquippedItems[i] != null)
				{
					num++;
				}
			}
			return num;
		}
	}
	
	private void InternalAddItem(Item item, bool itemBought = false)
	{
		for (int i = 0; i < Items.Count; i++)
		{
			// Stacks are matched by runtime type, not by reference, so a fresh instance of a held
			// type only adds to the existing count.
			if ((Items[i] != null) && (Items[i].GetType() == item.GetType()))
			{
				bool equippedToQuickSlot = false;
				// A bought item also fills the first empty quick slot.
				// The count is merged first, so the slot refers to the stacked entry.
				if (itemBought)
				{
					for (int j = 0; j < 3; j++)
					{
						if (EquippedItems[j] == null)
						{
							Items[i].StackCount += item.StackCount;
							EquipItem(Items[i], j);
							equippedToQuickSlot = true;
							break;
						}
					}
				}
			
				// If a slot was filled, the count has already been merged into Items[i].
				if (equippedToQuickSlot)
				{
					return;
				}
				
				Items[i].StackCount += item.StackCount;
				SendInventoryDataToGUI();
				return;
			}
		}
		Items.Add(item);
		
		if(itemBought)
			TryEquipItem(item);
	}
	
	public void SendInventoryDataToGUI()
	{
		if(InstancedMonoBehaviour<InventoryMenuScreen>.Instance == null)
			return;
	}

	public bool HasEnoughToEquip(Item item)
	{
		int itemCount = item.StackCount;
		int usedCount = this.EquippedCount(item);
		// The check is strict: a stack of 2 already in 2 slots cannot take a third slot.
		return (usedCount < itemCount);
	}

	private bool HasEnoughToKeepEquipped(Item item)
	{
		int itemCount = item.StackCount;
		int usedCount = EquippedCount(item);
		// Equality is allowed here, unlike HasEnoughToEquip: a stack in 2 slots keeps them with a
		// count of 2 but not with a count of 1.
		return (usedCount <= itemCount);
	}
	
	public int EquippedCount(Item item)
	{
		int num = 0;
		for (int i = 0; i < 0x3; i++)
		{
			if (EquippedItems[i] == item)
			{
				num++;
			}
		}
		return num;
	}
	
	public int ItemCountLeftInInventory(Item item)
	{
		int result = item.StackCount - this.EquippedCount(item);
		return result;
	}
			
	public void TryEquipItem(Item item)
	{
		for (int i = 0; i < 3; i++)
		{
			if (EquippedItems[i] == null)
			{
				EquipItem(item, i);
				break;
			}
		}
	}
	
	public void EquipItem(Item item, int index)
	{
		// Does nothing when the stack already fills as many slots as it has copies.
		if (this.HasEnoughToEquip(item))
		{
			EquippedItems[index] = item;
			SendInventoryDataToGUI();
			return;
		}
	}
	
	public void EquipItems(int numberOfItems)
	{	
		Debug.Log("INVENTORY COUNT: " + Items.Count);
		int num = 0;
		if (Items != null)
		{
			// Stops at the first null entry and writes slots from index 0 regardless of their
			// contents. The num counter also counts slots that EquipItem refused. For example,
			// stacks of 2 and 5 fill slots 0 and 1 with the first stack and slot 2 with the
			// second.
			for (int i = 0; i < Items.Count && num < numberOfItems; i++)
			{
				Item item = Items[i];
				if (item == null)
				{
					return;
				}
				if (HasEnoughToEquip(item))
				{
					for (int j = item.StackCount; (j > 0) && (num < numberOfItems); num++, j--)
					{
						EquipItem(item, num);
					}
				}
			}
		}
	}
	
	public void UnequipItem(int index)
	{
		EquippedItems[index] = null;
		Debug.Log("UNEQUIPPING " + index);
		SendInventoryDataToGUI();
	}
	
	public void RemoveOneItemCopy(Item item)
	{
		// Drops emptied stacks first, then unequips from the highest slot down until each stack's
		// slot count fits. For example, a stack of 2 in slots 0 and 2 that goes to 1 loses slot 2.
		item.StackCount--;
		RemoveItems();
		RemoveItemsIfNotEnoughInInventory();
	}
	
	void ForceGUIUpdate()
	{
		InventoryMenuScreen.Instance.DoUpdate();
	}
	
	public void UseItem(int slot)
	{
		Item item = EquippedItems[slot];
		item.StackCount--;
		// The slot is cleared only when the reduced count no longer covers every slot holding this
		// stack.
		if (!HasEnoughToKeepEquipped(item))
		{
			EquippedItems[slot] = null;
		}
		SendInventoryDataToGUI();
	}
	
	public void RemoveItemsIfNotEnoughInInventory()
	{
		for (int i = EquippedItems.Length - 1; i >= 0; i--)
		{
			if (EquippedItems[i] != null)
			{
				int count = this.EquippedCount(EquippedItems[i]);
				if (EquippedItems[i].StackCount < count)
				{
					this.UnequipItem(i);
				}
			}
		}
	}
	
	private void RemoveItems()
	{
		for (int i = Items.Count - 1; i >= 0; i--)
		{
			if ((Items[i] != null) && (Items[i].StackCount <= 0))
			{
				Items.RemoveAt(i);
			}
		}
		for (int j = 0; j < EquippedItems.Length; j++)
		{
			if ((EquippedItems[j] != null) && (EquippedItems[j].StackCount <= 0))
			{
				EquippedItems[j] = null;
			}
		}
	}
	
	public void RemovedUsedEquippedItems()
	{
		// Each slot flagged as used costs one copy and is emptied, while its flag stays set until
		// ResetEquippedItems. RemoveItems then drops stacks that reached zero.
		for (int i = EquippedItemsUsed.Length - 1; i >= 0; i--)
		{
			if (EquippedItemsUsed[i])
			{
				Item item = EquippedItems[i];
				if (item != null)
				{
					item.StackCount--;
					EquippedItems[i] = null;
				}
			}
			else
			{
				EquippedItemsUsed[i] = false;
			}
		}
		RemoveItems();
	}
	
	public void AddItemByLocalizationID(string localizationID)
	{
		
	}
	
	public void AddItem(Item i, int count = 1, bool itemBought = false)
	{
		// The given count replaces any StackCount the instance had, and quest items bypass
		// stacking and slots.
		i.StackCount = count;
		if(i is NamedQuestItem)
		{
			questItems.Add((NamedQuestItem)i);
			return;
		}
		this.InternalAddItem(i, itemBought);
	}
		
	public Item GetItemInInventoryByType(Item obj)
	{
		foreach(Item i in Items)
		{
			if(i.GetType() == obj.GetType())
			{
				return i;
			}
		}
		return null;
	}
	
	public bool HasQuestItem(string name)
	{
		if(name == "ANY")
		{
			return true;
		}
		return questItems.Find(t=>t.NamedQuestItemData.ID == name) != null || questItems.Find(x=> x.name == name) != null;
	}
	
	public void ResetEquippedItems()
	{
		for(int i = 0; i < EquippedItemsUsed.Length; ++i)
		{
			EquippedItemsUsed[i] = false;
		}
	}
	
	private void AddItemBySerializedString(string s)
	{
		// Two formats are read, as written by SaveItemInventory: "NQ^<name>" for quest items and
		// "<TypeName>_<count>" for stacks. The NQ check matches anywhere in the string.
		if(s.Contains("NQ^"))
		{
			string[] p = s.Split('^');
			AddItem(NamedQuestItemDatabase.GetItem(p[1]));
			return;
		}
		string[] parameters = s.Split('_');
		if(parameters.Length <= 1)
		{
			Debug.Log("ERROR DESERIALIZEING: " + s);
			return;
		}
		
		// For example, "HealingPotionMedium_3" adds a HealingPotionMedium stack of 3, and a
		// non-numeric count makes Convert.ToInt32 throw.
		int count = System.Convert.ToInt32(parameters[1]);
		
		switch(parameters[0])
		{
		// The short names map to the small variants, and HealingPotion maps to the all-target one.
		case "HealingPotion":
			AddItem(new HealingPotionAllSmall(), count);
			break;
		case "RevivePotion":
			AddItem(new RevivePotionSmall(), count);
			break;
		case "SpiritPotion":
			AddItem(new SpiritPotionSmall(), count);
			break;
		case "HealingPotionSmall":
			AddItem(new HealingPotionSmall(), count);
			break;
		case "HealingPotionMedium":
			AddItem(new HealingPotionMedium(), count);
			break;
		case "HealingPotionLarge":
			AddItem(new HealingPotionLarge(), count);
			break;
		case "RevivePotionSmall":
			AddItem(new RevivePotionSmall(), count);
			break;
		case "RevivePotionMedium":
			AddItem(new RevivePotionMedium(), count);
			break;
		case "RevivePotionLarge":
			AddItem(new RevivePotionLarge(), count);
			break;
		case "HealingPotionAllSmall":
			AddItem(new HealingPotionAllSmall(), count);
			break;
		case "HealingPotionAllMedium":
			AddItem(new HealingPotionAllMedium(), count);
			break;
		case "HealingPotionAllLarge":
			AddItem(new HealingPotionAllLarge(), count);
			break;
		case "SpiritPotionSmall":
			AddItem(new SpiritPotionSmall(), count);
			break;
		case "SpiritPotionMedium":
			AddItem(new SpiritPotionMedium(), count);
			break;
		case "SpiritPotionLarge":
			AddItem(new SpiritPotionLarge(), count);
			break;
		case "CurePotion":
			AddItem(new CurePotionSmall(), count);
			break;
		case "CurePotionSmall":
			AddItem(new CurePotionSmall(), count);
			break;
		case "CurePotionMedium":
			AddItem(new CurePotionMedium(), count);
			break;
		case "CurePotionLarge":
			AddItem(new CurePotionLarge(), count);
			break;
		default:
			Debug.LogError("Type " + parameters[0] + " not supported by serialized string");
			break;
		}
	}
	
	private void EquipItemBySerializedString(string s)
	{
		// Matches the runtime type name stored under PlayerInventoryEquipped, so items must be
		// loaded before slots. The stack goes into the first free slot if HasEnoughToEquip allows
		// it.
		Item item = GetItemInInventoryBySerializedName(s);
		if(item != null)
		{
			TryEquipItem(item);
		
		}
	}
	
	private Item GetItemInInventoryBySerializedName(string s)
	{
		//Find item by type
		foreach(Item i in Items)
		{
			if(i.GetType().Name == s)
			{
				return i;
			}
		}
		return null;
	}
	
	public void SaveLevelData()
	{
		SaveItemInventory();
		EquipmentInventory.Save();
		P31Prefs.setInt("CurrentSpirit", CurrentSpirit);
	}
	
	public void SaveItemInventory()
	{
		List<string> s = new List<string>();
		string serialized = string.Empty;
		
		foreach(NamedQuestItem nqItem in questItems)
		{
			// Quest items are stored by name, and on load that name is passed to
			// NamedQuestItemDatabase.GetItem.
			string saveString = "NQ^" + nqItem.name;
			s.Add(saveString);
		}
		
		foreach(Item o in Items)
		{
			if(o == null)
				continue;
			
			if(o is NamedQuestItem)
			{
				continue;
			}
				
			string saveString = o.GetType().Name + "_" + o.StackCount;
			// Sets the store balance for the item's localization key to the stack count by taking
			// the whole balance and then giving the count.
			Soomla.Store.StoreInventory.TakeItem(o.LocalizationNameId, Soomla.Store.StoreInventory.GetItemBalance(o.LocalizationNameId));
			Soomla.Store.StoreInventory.GiveItem(o.LocalizationNameId, o.StackCount);
			s.Add(saveString);
		}	
	
		PlayerPrefsX.SetStringArray("PlayerInventory", s.ToArray());
		
		s.Clear();
		serialized = string.Empty;
		
		foreach(Item o in EquippedItems)
		{
			if(o == null)
				continue;
			
			if(o is NamedQuestItem)
			{
				continue;
			}
			string saveString = o.GetType().Name;
			s.Add(saveString);
		}
		
		PlayerPrefsX.SetStringArray("PlayerInventoryEquipped", s.ToArray());
		
		
	}
	
	public void LoadLevelData()
	{
		if(!_hasInventoryBeenLoaded)
		{
			// The loaded spirit is capped at whatever MaxSpirit holds at this call, which Start
			// sets from party size.
			CurrentSpirit = P31Prefs.getInt("CurrentSpirit");
			CurrentSpirit = Mathf.Min(CurrentSpirit, MaxSpirit);
			string[] items = PlayerPrefsX.GetStringArray("PlayerInventory");
			foreach(string s in items)
			{
				AddItemBySerializedString(s);
				
			}
			items = PlayerPrefsX.GetStringArray("PlayerInventoryEquipped");
			foreach(string s in items)
			{
				EquipItemBySerializedString(s);
			}
			EquipmentInventory.Load();
			Debug.Log("Loading equipment");
			_hasInventoryBeenLoaded = true;
		}
		
	}
	
	public void RemoveQuestItem(string id)
	{
		// Matches by name only, not by quest data ID, and removes the first match.
		NamedQuestItem item = questItems.Find(t=>t.name == id) as NamedQuestItem;
		if(item != null)
		{
			questItems.Remove(item);
		}
	}
	
	
}
