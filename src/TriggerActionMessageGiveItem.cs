/*
 * Gives the player every entry in Items when the trigger fires, then marks the trigger used.
 * DoAction walks the list in order: custom entries become a SendMessage call named by CustomItem,
 * named quest items are looked up and added directly, and all other types go through GiveItem,
 * which builds potions or equipment and queues an item-found message and sound after MessageDelay
 * seconds. A static flag, loaded from PlayerPrefs in Start and shared by all instances, stops the
 * equipment tutorial from being started again once an equipment reward has set it; ShowTutorial
 * writes the flag back to PlayerPrefs.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Collections;

public class TriggerActionMessageGiveItem : GenericTriggerAction 
{
    public string Message;
    public float MessageDelay = .5f;
    /// <summary>
    /// Handled in list order on each DoAction; CustomItem serves as the SendMessage method name,
    /// the quest item name, the potion size word or the comma-separated equipment ID list,
    /// depending on Type.
    /// </summary>
    public List<GiveItemData> Items;
    public AudioClip PlayClipOnItemGiven;

    /// <summary>
    /// Serializable so entries can be edited in the inspector; Count is only used for custom items
    /// and the sized potions, while named quest items, cure potions and equipment always give one.
    /// </summary>
    [Serializable]
    public class GiveItemData
    {
        public ItemType Type;
        public string CustomItem;
        public int Count;
    }
    
    /// <summary>
    /// NONE and the RANDOM_POTION values have no case in GiveItem, so they reach its default
    /// branch, which only logs.
    /// </summary>
    public enum ItemType
    {
        NONE,
        CUSTOM_ITEM,
        NAMED_QUEST_ITEM,
        HEALING_POTION,
        REVIVE_POTION,
        HEALING_POTION_ALL,
        SPIRIT_POTION,
        CURE_POTION,
        EQUIPMENT_ITEM,
        RANDOM_POTION_SMALL,
        RANDOM_POTION_MEDIUM,
        RANDOM_POTION_LARGE,
        RANDOM_POTION_MEDIUM_LARGE
    }
    
    private const string cPlayerPrefsKey = "EquipmentTutorialShown";
    /// <summary>
    /// Static, so a single tutorial state is shared by every instance for the session; each Start
    /// may overwrite it from PlayerPrefs.
    /// </summary>
    private static bool _hasDisplayedEquipmentTutorial = false;

    /// <summary>
    /// Reads the stored flag, or on the first run creates the key as 0 so later reads find it.
    /// </summary>
    private void Start()
    {
        if (PlayerPrefs.HasKey(cPlayerPrefsKey))
        {
            _hasDisplayedEquipmentTutorial = PlayerPrefs.GetInt(cPlayerPrefsKey) == 1 ? true : false;
        }
        else
        {
            PlayerPrefs.SetInt(cPlayerPrefsKey, 0);
            PlayerPrefs.Save();
        }
    }

    public override void DoAction(TriggerBase b)
    {
        for (int i = 0; i < Items.Count; i++)
        {
            // Calls, through SendMessage, any method named CustomItem on this GameObject's
            // components with Count as its argument; a missing receiver is not an error.
            if (Items[i].Type == ItemType.CUSTOM_ITEM)
            {
                SendMessage(Items[i].CustomItem, Items[i].Count,SendMessageOptions.DontRequireReceiver);
            }
            else if (Items[i].Type == ItemType.NAMED_QUEST_ITEM)
            {
                var NamedQuestItemName = Items[i].CustomItem;
                var NamedQuestItem = NamedQuestItemDatabase.GetItem(NamedQuestItemName);
                // Exactly one copy is added whatever Count holds.
                InstancedMonoBehaviour<PlayerInventory>.Instance.AddItem(NamedQuestItem,1);

                // With a positive delay, both the localized pickup text (index 2) and the pickup
                // sound wait MessageDelay seconds; otherwise only the sound plays, at once, and no
                // message is queued.
                if(MessageDelay > 0f) {
                    LAHelpers.ExecuteIn(MessageDelay, () => {
                        InstancedMonoBehaviour<InfoBox>.Instance.AddMessageToQueue(
                            LocalizationData.GetIndexData(NamedQuestItem.NamedQuestItemData.LocalizationID, 2));
                    });

                    if(NamedQuestItem.NamedQuestItemData.PickupSound != null) {
                        LAHelpers.ExecuteIn(MessageDelay, () => {
                            SoundManager.PlaySound("UI", NamedQuestItem.NamedQuestItemData.PickupSound, .25f);
                        });
                    }
                } else {
                    if(NamedQuestItem.NamedQuestItemData.PickupSound != null) {
                        SoundManager.PlaySound("UI", NamedQuestItem.NamedQuestItemData.PickupSound, .25f);
                    }
                }
            }
            else
            {
                GiveItem(Items[i].Type, Items[i].CustomItem, Items[i].Count);
            }
            
        }

        // Marked used once, after every entry has been handed out.
        b.Use();
    }

    /// <summary>
    /// Plays PlayClipOnItemGiven on the UI channel at 0.25 volume, either now or after MessageDelay
    /// so it lines up with the queued message; with no clip set it does nothing.
    /// </summary>
    private void PlaySound()
    {
        if (PlayClipOnItemGiven == null)
        {
            return;
        }

        if (MessageDelay <= 0f)
        {
            SoundManager.PlaySound("UI", PlayClipOnItemGiven, .25f);
        }
        else
        {
            LAHelpers.ExecuteIn(MessageDelay, (() =>
            {
                SoundManager.PlaySound("UI", PlayClipOnItemGiven, .25f);
            }));
            
        }

    }
    
    private void GiveItem(ItemType type,string customItemData, int count)
    {
        // Without a PlayerInventory instance nothing is given and no message is queued.
        if (!InstancedMonoBehaviour<PlayerInventory>.Instance)
        {
            return;
        }

        switch (type)
        {
            // The four sized potion types pick small, medium or large from the CustomItem text
            // through GiveSizePotion.
            case ItemType.HEALING_POTION:
                GiveSizePotion(customItemData, new HealingPotionSmall(), new HealingPotionMedium(), new HealingPotionLarge(),count);
                break;
            case ItemType.REVIVE_POTION:
                GiveSizePotion(customItemData, new RevivePotionSmall(), new RevivePotionMedium(), new RevivePotionLarge(),count);
                break;
            case ItemType.HEALING_POTION_ALL:
                GiveSizePotion(customItemData, new HealingPotionAllSmall(), new HealingPotionAllMedium(), new HealingPotionAllLarge(),count);
                break;
            case ItemType.SPIRIT_POTION:
                GiveSizePotion(customItemData, new SpiritPotionSmall(), new SpiritPotionMedium(), new SpiritPotionLarge(),count);
                break;
            case ItemType.CURE_POTION:
                // Always a single small cure potion, with the same delayed message and sound as
                // other rewards.
                var curePotion = Item.CreatePotion(Item.PotionType.CURE_AILMENT_SMALL);
                InstancedMonoBehaviour<PlayerInventory>.Instance.AddItem(curePotion, 1);
                LAHelpers.ExecuteIn(MessageDelay, (() =>
                {
                    InstancedMonoBehaviour<InfoBox>.Instance.AddMessageToQueue(GetItemString(LocalizationData.GetIndexData(curePotion.LocalizationNameId, 0)));
                }));
                
                PlaySound();
                break;
            case ItemType.EQUIPMENT_ITEM:
                // Empty entries are dropped and each pick is trimmed, so "a, b" gives two
                // candidates, "a" and "b".
                var split = customItemData.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                // Up to ten random picks are tried; the first ID found in the item database is
                // given and the inner break leaves the loop, so one entry yields at most one
                // equipment item, and ten misses give nothing but ten error logs.
                for (int i = 0; i < 10; i++) {
                    string chosen = split[UnityEngine.Random.Range(0, split.Length)].Trim();

                    var itemData = LevelScript.ItemDatabase.Get(chosen);
                    if (itemData == null) {
                        Debug.LogError("Tried to give invalid equipment item for reward: " + chosen);

                    } else {
                        if (!_hasDisplayedEquipmentTutorial)
                        {
                            // Set before the coroutine starts, so a second equipment reward in the
                            // same session does not start the tutorial again.
                            _hasDisplayedEquipmentTutorial = true;
                            StartCoroutine(ShowTutorial());
                        }

                        InstancedMonoBehaviour<PlayerInventory>.Instance.EquipmentInventory.AddItemByID(chosen);
                        LAHelpers.ExecuteIn(MessageDelay, (() => {
                            InstancedMonoBehaviour<InfoBox>.Instance.AddMessageToQueue(GetItemString(itemData.Name));
                        }));
                        
                        PlaySound();
                        
                        break;
                    }
                }
                break;
            default:
                Debug.Log("Item not found");
                break;
        }
    }

    /// <summary>
    /// Waits two seconds, starts the "Equipment" tutorial entry, then stores 1 so that Start loads
    /// the flag as true in later sessions.
    /// </summary>
    private IEnumerator ShowTutorial()
    {
        yield return new WaitForSeconds(2f);

        var played = false;
        InstancedMonoBehaviour<TutorialBox>.Instance.StartTutorialEntry("Equipment", out played);

        PlayerPrefs.SetInt(cPlayerPrefsKey, 1);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Size comes from a case-insensitive substring test in the order small, medium, large, and
    /// blank or unmatched text gives small; for example, "Medium-Large" lowercases to contain
    /// "medium" before "large" is checked, so it gives medium.
    /// </summary>
    void GiveSizePotion(string custom, Item small, Item medium, Item large, int count) {
        if (custom.Trim().Length == 0 || custom.ToLower().Contains("small")) {
            GiveItem(small, count);
        } else if (custom.ToLower().Contains("medium")) {
            GiveItem(medium, count);
        } else if (custom.ToLower().Contains("large")) {
            GiveItem(large, count);
        } else {
            Debug.LogWarning("Invalid customID for potion: " + custom + " giving small");
            GiveItem(small, count);   
        }
    }

    /// <summary>
    /// The sound starts before the item is added, and the message uses the item's localized name at
    /// index 0.
    /// </summary>
    void GiveItem(Item item, int count) {
        PlaySound();
        InstancedMonoBehaviour<PlayerInventory>.Instance.AddItem(item, count);
        LAHelpers.ExecuteIn(MessageDelay, (() =>
        {
            InstancedMonoBehaviour<InfoBox>.Instance.AddMessageToQueue( GetItemString(LocalizationData.GetIndexData(item.LocalizationNameId, 0)));
        }));
    }

    /// <summary>
    /// Joins the localized ItemFound text and the item name with one space between them.
    /// </summary>
    string GetItemString(string itemName) {
        var t = LocalizationData.GetData("ItemFound");
        return t + " " + itemName;
    }

    private void C1P1DoorKey(int count) {
        var item = new NamedQuestItem("Key");
        InstancedMonoBehaviour<PlayerInventory>.Instance.AddItem(item, 1);
    }
    
}
