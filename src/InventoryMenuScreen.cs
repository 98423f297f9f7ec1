/*
 * Fills the inventory menu from PlayerInventory: a paged bag of twelve slots, three equipped slots
 * and the party's health labels. The bag list is rebuilt on every update from items with copies
 * left plus quest items flagged to show. The current page picks which twelve of them go into the
 * slots. Equip, unequip and item-use calls change PlayerInventory first and then redraw; paging
 * only changes CurrentInventoryPage and redraws. Awake numbers the bag slots and shows page zero.
 */
using System.Collections.Generic;
using UnityEngine;

public class InventoryMenuScreen : InstancedMonoBehaviour<InventoryMenuScreen> 
{
    public List <InventoryItemSlot> InventorySlots;
    public List <InventoryItemSlot> EquippedSlots;
    public List <InventoryPartyIcon> PartySlots;
    public UILabel DescLabel, NameLabel;
    public UIButton NextPageButton, PreviousPageButton;
    
    public int CurrentInventoryPage;

	public UILabel EquipLabel;
    
    void Awake()
    {
        for(int i = 0; i < InventorySlots.Count; i++)
        {
           // Gives each bag slot its position in InventorySlots, counting up from 0.
           InventorySlots[i].Index = i;
        }

        Display();
    }
    
    /// <summary>
    /// Opens up the inventory menu, updates all the icons in the menu.
    /// </summary>
    public void Display()
    {
        CurrentInventoryPage = 0;
        
        SetDefaultDescription();
        
        DoUpdate();
        
        UpdateHealthText();
    }
    
    void UpdateInventoryItems()
    {
        List<Item> playerItems = new List<Item>();
        
        foreach(Item i in PlayerInventory.Instance.Items)
        {
            if(i == null) continue;
            
            // Only items with at least one copy left are listed, which matches how
            // UpdatePageButtons counts them.
            int copies = PlayerInventory.Instance.ItemCountLeftInInventory(i);
            
            if(copies > 0)
            {
                playerItems.Add (i);
            } 
        }
        
        foreach(NamedQuestItem n in PlayerInventory.Instance.questItems)
        {
            if(!n.NamedQuestItemData.ShowInInventory)
            {
                continue;
            }
            
            playerItems.Add(n as Item);
        }
        
        // All slots are cleared first, so slots past the end of a short last page show nothing.
        foreach(InventoryItemSlot slot in InventorySlots)
        {
            slot.SetItem (null);
        }
        
        // Page 1 covers list positions 12 to 23, placed into slots 0 to 11. With 15 items it fills
        // slots 0 to 2 and stops. This needs at least twelve bag slots.
        int startingIndex = CurrentInventoryPage * 12;
        int endingIndex = startingIndex + 12;
        
        for(int playerItemsIndex = startingIndex, slotIndex = 0; playerItemsIndex < endingIndex; playerItemsIndex++, slotIndex++)
        {
            
            if(playerItemsIndex >= playerItems.Count)
            {
                break;
            }
            
            InventorySlots[slotIndex].SetItem(playerItems[playerItemsIndex]);
        }        
    }
    
    InventoryItemSlot GetOpenSlot()
    {
        for(int i = 0; i < InventorySlots.Count; i++)
        {
            if(InventorySlots[i].HoldingItem == null)
            {
                return InventorySlots[i];
            }
        }
        
        return null;
    }
    
    void UpdateEquippedItems()
    {
        // Exactly three equipped positions are read, so EquippedItems and EquippedSlots each need
        // at least three entries. An empty position clears its slot through SetItem(null).
        for(int i = 0; i < 3; i++)
        {
            Item n = PlayerInventory.Instance.EquippedItems[i];
            
            EquippedSlots[i].SetItem(n);
        }
    }
    
    void UpdateHealthText()
    {
        foreach(InventoryPartyIcon p in PartySlots)
        {
            p.UpdateHealthText();
        }
    }
    
    public void EquipItemToSlot(InventoryItemSlot slot, int toIndex)
    {
        InstancedMonoBehaviour<SoundManager>.Instance.GetManager("UI").PlayClip("inventory_item_equip",0.25f);
        PlayerInventory.Instance.EquipItem(slot.HoldingItem, toIndex);
        
        // Redraws both the bag and the equipped slots after PlayerInventory changes; the page
        // buttons are left as they were.
        UpdateInventoryItems();
        UpdateEquippedItems();
    }
    
    public void UnequipSlot(int slot)
    {
        InstancedMonoBehaviour<SoundManager>.Instance.GetManager("UI").PlayClip("inventory_item_equip",0.25f);
        PlayerInventory.Instance.UnequipItem(slot);
        
        UpdateInventoryItems();
        UpdateEquippedItems();
    }
    
    public void UseItemFromSlot(int fromSlot, InventoryPartyIcon partyIcon)
    {
        // fromSlot is the bag slot's index on the shown page; the slot holds the item it shows.
        Item item = InventorySlots[fromSlot].HoldingItem;
        
        if(item != null)
        {
            if(!item.CanBeUsedInInventory)
            {
                InfoBox.Instance.AddLocalizedMessageToQueue("InventoryMenu_CannotBeUsedFromInventory", true);
                return;
            }

			PlayerCharacter pc = PlayerTeam.Instance.GetCharacter(partyIcon.CharacterName);

			// Potions that would have no effect are refused before anything is spent. An all-heal
			// needs at least one member below max hitpoints, a single heal needs the target below
			// max, and a revive needs the target at 0 or less. Other potion types pass straight
			// through.
			switch(item.TypeOfPotion)
			{
            	case Item.PotionType.HEAL_ALL_SMALL:
            	case Item.PotionType.HEAL_ALL_MEDIUM:
            	case Item.PotionType.HEAL_ALL_LARGE:
            		bool cancel = true;
					foreach (PlayerCharacter p in PlayerTeam.Instance.GetAllCharacters()) {
						if (p.Hitpoints < p.MaxHitpoints) {
							cancel = false;
							break;
						}
					}
					if (cancel) return;
            		break;
                case Item.PotionType.HEAL_SMALL:
                case Item.PotionType.HEAL_MEDIUM:
                case Item.PotionType.HEAL_LARGE:
					if (pc.Hitpoints == pc.MaxHitpoints) return;
					break;
                case Item.PotionType.REVIVE_SMALL:
                case Item.PotionType.REVIVE_MEDIUM:
                case Item.PotionType.REVIVE_LARGE:
					if (pc.Hitpoints > 0) return;
					break;
			}

            // The cast coroutine runs on this menu while one copy is removed at once, and the view
            // then redraws.
            StartCoroutine(item.InventoryMenuCast(partyIcon));
            
            PlayerInventory.Instance.RemoveOneItemCopy(item);
            
        }
        
        DoUpdate();
    }
    
    /// <summary>
    /// Unlike the bag path, equipped items skip the potion checks, and the refusal message is
    /// guarded against a missing InfoBox.
    /// </summary>
    public void UseItemFromEquipSlot(int fromSlot, InventoryPartyIcon partyIcon)
    {
        Item item = PlayerInventory.Instance.EquippedItems[fromSlot];
        
        if(item != null)
        {
            if(!item.CanBeUsedInInventory)
            {
                if(InfoBox.Instance != null)
                {
                    InfoBox.Instance.AddLocalizedMessageToQueue("InventoryMenu_CannotBeUsedFromInventory", true);
                }
            
                return;
            }
            
            StartCoroutine(item.InventoryMenuCast(partyIcon));
            
            PlayerInventory.Instance.RemoveOneItemCopy(item);
        }
        
        DoUpdate();
    }
    
    public void SetDescription(InventoryItemSlot inventoryItemSlot)
    {
        Item item = inventoryItemSlot.HoldingItem;
        
        if(item != null)
        {
            NameLabel.text = item.Name;
            DescLabel.text = item.Description;
        }
    }
    
    public void DoUpdate()
    {
        UpdateInventoryItems();
        UpdateEquippedItems();
        UpdatePageButtons();
    }
    
    void UpdatePageButtons()
    {
        int totalItems = 0;
        
        for(int i = 0; i < PlayerInventory.Instance.Items.Count; i++)
        {
            Item item = 
                i >= PlayerInventory.Instance.Items.Count ? 
                    null : PlayerInventory.Instance.Items[i];
            
            if(item == null)continue;
            
            if(PlayerInventory.Instance.ItemCountLeftInInventory(item) > 0)
            {
                totalItems++;
            }
        }
        
        foreach(NamedQuestItem n in PlayerInventory.Instance.questItems)
        {
            if(!n.NamedQuestItemData.ShowInInventory)
            {
                continue;
            }
            
            totalItems++;
        }
        
        // For example, 25 items give ceil(25/12) = 3 pages, so Next is enabled on pages 0 and 1.
        // With 0 items PageCount is 0, and both buttons stay off.
        int PageCount = Mathf.CeilToInt((float)totalItems / 12);
        
        
        //If there are one, or no pages. 
        PreviousPageButton.isEnabled = true;
        NextPageButton.isEnabled = true;
        
        // Both buttons start disabled and are re-enabled only when another page exists in that
        // direction.
        PreviousPageButton.isEnabled = false;
        NextPageButton.isEnabled = false;
        
        //If theres more than one page, and we aren't on the first
        if(CurrentInventoryPage > 0)
            PreviousPageButton.isEnabled = true;
            
        //If theres more than one page, and we arent on the last
        if(CurrentInventoryPage < PageCount - 1)
            NextPageButton.isEnabled = true;
        
        
        Debug.Log ("Total items to display: " + totalItems);
        Debug.Log ("Page count: " + PageCount);
    }
    
    public void SetDefaultDescription()
    {
        NameLabel.text = string.Empty;
        DescLabel.text = LocalizationData.GetData("DefaultItemBoxDescription");
    }
    
    /// <summary>
    /// There is no bounds check here; the page buttons' enabled state is what keeps the page in
    /// range.
    /// </summary>
    public void NextInventoryPage()
    {
        CurrentInventoryPage++;
        
        DoUpdate();
    }
    
    public void PreviousInventoryPage()
    {
        CurrentInventoryPage--;
        
        DoUpdate();
    }


}
