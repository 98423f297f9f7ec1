/*
 * Drives the equipment tab of the stats menu by showing the selected character's six equipped
 * slots and paging the unequipped inventory into panels of nine. Opening the menu or switching
 * character rebuilds both, creating or destroying panels to match the item count, then shows the
 * first page. The previous and next arrows step through the panels and keep the arrow sprites in
 * step with the index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class StatsSubMenuEquipment : StatsMenuBase.StatsSubMenu
{
    private const float HorizontalOffset = 120f;
    private const float VerticalOffset = 120f;
    private const int SlotsPerRow = 3;

    /// <summary>
    /// Pages in display order; after a rebuild this holds at least one panel.
    /// </summary>
    private List<EquipmentSlotsPanel> _panels = new List<EquipmentSlotsPanel>();
    public UISprite PreviousPanelSprite;
    public UISprite NextPanelSprite;
    /// <summary>
    /// Index of the panel currently shown; SwitchedCharacter resets it to zero before rebuilding.
    /// </summary>
    int _currentPanelIndex = 0;
    public EquipmentSlotsPanel EquipmentPanelPrefab;
    public Transform EquipmentInventorySlotsParent;
    private bool _slotsRetrieved;

    public EquipmentItemSlot WeaponSlot;
    public EquipmentItemSlot ArmorSlot;
    public EquipmentItemSlot HeadSlot;
    public EquipmentItemSlot AccSlot0;
    public EquipmentItemSlot AccSlot1;
    public EquipmentItemSlot AccSlot2;

    public List<EquipmentInventory.EquipmentInstance> ShowingItems;

    public override void SwitchedCharacter (PlayerCharacter toCharacter)
    {
        // Every page is hidden first, because the rebuild only shows panel zero and would
        // otherwise leave the old page visible too.
        foreach (var panel in _panels)
        {
            panel.Hide();
        }

        _currentPanelIndex = 0;
        StatsMenuOpened();
    }

    public void EquipmentPanelPrevious()
    {
        if(_currentPanelIndex > 0)
        {
            _panels[_currentPanelIndex--].Hide();
            _panels[_currentPanelIndex].Show();

            if (_currentPanelIndex == 0)
            {
                PreviousPanelSprite.gameObject.SetActive(false);
            }
            // Stepping back from the last panel lands on the second-to-last, so the next arrow
            // returns; e.g. with 3 panels, index 2 to 1.
            if (_currentPanelIndex == _panels.Count - 2)
            {
                NextPanelSprite.gameObject.SetActive(true);
            }
        }
    }
    
    public void EquipmentPanelNext()
    {
        if(_currentPanelIndex < _panels.Count - 1)
        {
            _panels[_currentPanelIndex++].Hide();
            _panels[_currentPanelIndex].Show();
            if (_currentPanelIndex == _panels.Count -1)
            {
                NextPanelSprite.gameObject.SetActive(false);
            }
            // Reaching index 1 means index 0 now lies behind, so the previous arrow reappears.
            if (_currentPanelIndex == 1)
            {
                PreviousPanelSprite.gameObject.SetActive(true);
            }
        }
    }

    public override void StatsMenuOpened()
    {
        // LastOpenedMenu 0 is the skills tab, so this menu hides itself, but the slots and
        // inventory are still refreshed.
        if (StatsSubMenuTabs.LastOpenedMenu == 0)
        {
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
        }
        UpdateEquippedItemsIcons();
        PopulateInventoryBoxes();
    }


    void UpdateEquippedItemsIcons()
    {
        // All six level indicators are hidden up front, and each slot is then filled with the item
        // equipped in its PlayerEquipSlot position.
        WeaponSlot.LevelIndicatorBox.gameObject.SetActive(false);
        ArmorSlot.LevelIndicatorBox.gameObject.SetActive(false);
        HeadSlot.LevelIndicatorBox.gameObject.SetActive(false);
        AccSlot0.LevelIndicatorBox.gameObject.SetActive(false);
        AccSlot1.LevelIndicatorBox.gameObject.SetActive(false);
        AccSlot2.LevelIndicatorBox.gameObject.SetActive(false);
        var selectedCharacter = Instance.SelectedCharacter;
        WeaponSlot.SlotType = selectedCharacter.WeaponSlotType;
        var weaponEquipment = selectedCharacter.Equipment.GetEquippedItemForSlot(PlayerEquipSlot.WEAPON);
        var armorEquipment = selectedCharacter.Equipment.GetEquippedItemForSlot(PlayerEquipSlot.ARMOR);
        var headEquipment = selectedCharacter.Equipment.GetEquippedItemForSlot(PlayerEquipSlot.HELMET);
        var accEquipment0 = selectedCharacter.Equipment.GetEquippedItemForSlot(PlayerEquipSlot.ACCESSORY0);
        var accEquipment1 = selectedCharacter.Equipment.GetEquippedItemForSlot(PlayerEquipSlot.ACCESSORY1);
        var accEquipment2 = selectedCharacter.Equipment.GetEquippedItemForSlot(PlayerEquipSlot.ACCESSORY2);
        WeaponSlot.SetItem(weaponEquipment, false);
        ArmorSlot.SetItem(armorEquipment, false);
        HeadSlot.SetItem(headEquipment, false);
        AccSlot0.SetItem(accEquipment0, false);
        AccSlot1.SetItem(accEquipment1, false);
        AccSlot2.SetItem(accEquipment2, false);
    }


    /// <summary>
    /// Pages are added as needed, and surplus pages left from a larger inventory are removed.
    /// </summary>
    public void PopulateInventoryBoxes()
    {
        var showingItems = new List<EquipmentInventory.EquipmentInstance>();
        foreach (var immutable in InstancedMonoBehaviour<PlayerInventory>.Instance.EquipmentInventory.AllItemsInInventory)
        {
            bool canShow = true;
            // Weapon-category items are listed only when their slot equals the selected
            // character's weapon slot type.
            if(immutable.ItemData.Slot == EquipmentSlot.JITTE || immutable.ItemData.Slot == EquipmentSlot.STAFF || immutable.ItemData.Slot == EquipmentSlot.KNUCKLES || immutable.ItemData.Slot == EquipmentSlot.KERCHIEF_SLOT)
            {
                if (Instance.SelectedCharacter.WeaponSlotType != immutable.ItemData.Slot)
                {
                    canShow = false;
                    continue;
                }
            }
            // Items equipped by any team member, not just the selected one, are left out.
            foreach (var player in InstancedMonoBehaviour<PlayerTeam>.Instance.GetAllCharacters())
            {
                if(player.Equipment.ItemEquipped(immutable))
                {
                    canShow = false;
                    break;
                }
            }

            if (canShow)
            {
                showingItems.Add(immutable);
            }
        }
        // Highest item level first, so the first page holds the highest-level items.
        showingItems = showingItems.OrderByDescending(o => o.ItemData.Level).ToList<EquipmentInventory.EquipmentInstance>();
        // Ceiling of count over nine, but never below one: 0 items gives (-1)/9+1 = 1 because
        // integer division truncates toward zero, 9 gives 1, 10 gives 2.
        var numToNeed = (showingItems.Count - 1)/9 + 1;
        var panelsToAdd = numToNeed - _panels.Count; 
        for (int i = 0; i < panelsToAdd; i++)
        {
            var panel = Instantiate(EquipmentPanelPrefab);
            panel.gameObject.transform.SetParent(EquipmentInventorySlotsParent);
            panel.SetupSlots();
            panel.Hide();
            _panels.Add(panel);
        }
        // Surplus panels from a larger earlier inventory are destroyed from the end, so indices
        // below numToNeed stay valid.
        for (int i = _panels.Count - 1; i >= numToNeed; i--)
        {
            Destroy(_panels[i].gameObject);
            _panels.RemoveAt(i);
        }
        int curIndex = 0;
        if(showingItems.Count > 0)
        {
            for (int i = 0; i < _panels.Count; i++)
            {
                // Each panel takes the next slice of up to nine starting at i * 9; e.g. 20 items
                // fill panels with 9, 9 and 2.
                int numToAdd = Math.Min(9, showingItems.Count - curIndex);
                if(numToAdd > 0)
                {
                    _panels[i].Populate(showingItems.GetRange(0 + (i * 9), numToAdd));
                    curIndex += numToAdd;
                }
            }
        }
        else
        {
            // With nothing to show, the single remaining panel gets an empty list so its old items
            // are cleared.
            _panels[0].Populate(new List<EquipmentInventory.EquipmentInstance>());
        }

        // Arrows are reset for page zero: previous is hidden, and next shows only when more than
        // one panel exists.
        PreviousPanelSprite.gameObject.SetActive(false);
        if (_panels.Count == 1)
        {
            NextPanelSprite.gameObject.SetActive(false);
        }
        else
        {
            NextPanelSprite.gameObject.SetActive(true);
        }
        _panels[0].Show();
    }


}
