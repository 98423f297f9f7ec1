/*
 * Runs an in-game shop that sells equipment and potions for a gem currency through the Soomla
 * store. The first call to TryInitialize builds a static catalog that later instances reuse. Each
 * item-database entry becomes a priced, named and levelled equipment instance grouped by tab, and
 * both equipment and potions are registered as single-use goods in Soomla categories before
 * SoomlaStore.Initialize runs. ShowMenu filters the catalog by the level of the PlayerTeam's Nate
 * and fills a reusable pool of stacked buttons, then selects the first one. A purchase goes
 * through Soomla, is mirrored into PlayerInventory and saved, and then the gem counter and the buy
 * button are animated.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Soomla.Store;
using UnityEngine;
using UnityEngine.UI;

public class ItemStoreUI : MonoBehaviour
{
    /// <summary>
    /// Wired in TryInitialize to StoreUIState.Instance.CloseStoreUI.
    /// </summary>
    [SerializeField]
    private Button _returnButton;
    public Sprite buyPressed;
    /// <summary>
    /// After a purchase this object's Button component is disabled until the fade coroutine ends;
    /// Close also re-enables it.
    /// </summary>
    public GameObject BuyButton;
    /// <summary>
    /// Overlay that is shown, scaled and faded after each purchase, then hidden again; Close hides
    /// it too.
    /// </summary>
    public GameObject BuyButtonPressed;
    public GameObject GemStoreCanvas;
    /// <summary>
    /// Shown when the selected item cannot be afforded; hidden again by Open, Close and
    /// SwitchToGemStore.
    /// </summary>
    public GameObject InsufficientGemsPopup;

    // Text box references
    public Text DisplayedItemName;
    public Text DisplayedItemDescription;
    public Text DisplayedGemCount;
    public Text DisplayedOwnedCount;

    /// <summary>
    /// None means no tab is built yet. ShowMenu rebuilds only when the requested tab differs from
    /// this, and Close resets it to None so the next ShowMenu always rebuilds.
    /// </summary>
    StoreTab _currentTab = StoreTab.None;

    /// <summary>
    /// Button pool that only grows; surplus buttons are deactivated rather than destroyed, and
    /// index 0 is the first visible row.
    /// </summary>
    private List<BuyableItemButton> _buyableItemButtons = new List<BuyableItemButton>();
    private static List<Item> _allUsableItems = new List<Item>();
    public GameObject ButtonsParent;
    public BuyableItemButton BuyableItemButtonPrefab;
    /// <summary>
    /// Static catalog shared by all instances, filled once by LoadAllEquipment with a list for
    /// every StoreTab value, so indexing any tab finds a list.
    /// </summary>
    static Dictionary<StoreTab, List<EquipmentInventory.EquipmentInstance>> _allEquipment = new Dictionary<StoreTab, List<EquipmentInventory.EquipmentInstance>>();
    static bool _hasAllEquipmentBeenLoaded = false;

    /// <summary>
    /// The item OnBuyButtonClicked acts on; set to null when the shown tab has no items.
    /// </summary>
    private BuyableItemButton _selectedItem;
    /// <summary>
    /// Row spacing taken from the first button ever instantiated; it stays 0 until the pool gets
    /// its first button.
    /// </summary>
    private float _buttonHeight;

    /// <summary>
    /// Created once in TryInitialize; until then ClearStoreSaveData returns without doing anything.
    /// </summary>
    private static LightsApprenticeStoreAssets _laStoreAssets;
    static List<Item> _allPotions = new List<Item>();
    /// <summary>
    /// Store IDs of the weapon-slot equipment (JITTE, STAFF, KNUCKLES, KERCHIEF_SLOT), which can be
    /// bought only while their Soomla balance is below 1.
    /// </summary>
    static HashSet<string> _uniqueItemSet = new HashSet<string>();
    /// <summary>
    /// Static, so catalog building, Soomla registration and initialization run once per process,
    /// not once per instance.
    /// </summary>
    private static bool _hasStoreBeenInitialized = false;

    /// <summary>
    /// Inspector flag: when set, TryInitialize wipes PlayerPrefs and the player's equipment and
    /// item inventories.
    /// </summary>
    public bool ClearAllSaveData = false;

    /// <summary>
    /// Raised at the end of every TryInitialize, not only the first; the empty delegate lets it be
    /// invoked without a null check.
    /// </summary>
    public static Action OnStoreInitialized = delegate { };

    public AudioClip StoreBuySound;

    private bool finishDeacreasingGems;

    /// <summary>
    /// Takes each registered good's whole current balance away, and then the gem balance, so every
    /// Soomla balance ends at zero.
    /// </summary>
    public void ClearStoreSaveData()
    {
        if (_laStoreAssets == null)
        {
            return;
        }
        
        // Clear soomla data for all goods in store
        foreach (VirtualGood good in _laStoreAssets.GetGoods())
        {
            StoreInventory.TakeItem(good.ItemId, StoreInventory.GetItemBalance(good.ItemId));
        }

        // Clear gem count
        StoreInventory.TakeItem("currency_gem", StoreInventory.GetItemBalance("currency_gem"));
    }

    void Awake()
    {
        TryInitialize();
    }

    /// <summary>
    /// Order matters: level data loads first, the optional wipe follows, and the catalog goods are
    /// added to _laStoreAssets before those assets are passed to SoomlaStore.Initialize.
    /// </summary>
    public void TryInitialize()
    {
        InstancedMonoBehaviour<PlayerInventory>.Instance.LoadLevelData();

		if (ClearAllSaveData)
		{
            PlayerPrefs.DeleteAll();
            InstancedMonoBehaviour<PlayerInventory>.Instance.EquipmentInventory.AllItemsInInventory.Clear();
            InstancedMonoBehaviour<PlayerInventory>.Instance.Items.Clear();
            // Saves the cleared inventories so the wipe persists.
            InstancedMonoBehaviour<PlayerInventory>.Instance.SaveLevelData();
		}

        if (!_hasStoreBeenInitialized) 
        {
            _laStoreAssets = new LightsApprenticeStoreAssets();
            _hasStoreBeenInitialized = true;
            LoadAllEquipment();
            LoadAllPotions();
            // Subscribed before Initialize so the handler is already in place when Soomla raises
            // the event.
            StoreEvents.OnSoomlaStoreInitialized += delegate {
                DisplayedGemCount.text = StoreInventory.GetItemBalance("currency_gem").ToString();
            };
            SoomlaStore.Initialize(_laStoreAssets);

        } 
        else 
        {
            // On later calls the store is already initialized, so the balance is read directly.
            DisplayedGemCount.text = StoreInventory.GetItemBalance("currency_gem").ToString();
        }

        OnStoreInitialized();
        ShowMenu(StoreTab.Potions);

        // Each TryInitialize call adds another handler. The handler uses its second argument as
        // the new balance to animate towards, starting from the number currently shown.
        StoreEvents.OnCurrencyBalanceChanged += delegate (VirtualCurrency currency, int i, int j) {
            if (DisplayedGemCount != null) {
                if (gameObject.activeSelf) {
                    //PLAY BUY SOUND
                    gameObject.GetComponent<AudioSource>().PlayOneShot(StoreBuySound);
                    
                    // Needs the counter text to hold a plain integer; any other text makes
                    // int.Parse throw.
                    int currGemBalance = int.Parse(DisplayedGemCount.text);
                    StartCoroutine(gemsGoDown(currGemBalance, i));
                }
                else {
                    // While the store is inactive there is no sound or animation, and the number
                    // is simply replaced.
                    DisplayedGemCount.text = StoreInventory.GetItemBalance("currency_gem").ToString();
                }
            }
        };

        // The store is wired to its return button and then closed at once, so it starts hidden.
        _returnButton.onClick.AddListener(StoreUIState.Instance.CloseStoreUI);
        StoreUIState.Instance.CloseStoreUI();
    }

    /// <summary>
    /// Interpolates the shown gem count from beginValue to endValue over timeToRun seconds, upward
    /// or downward. For example, going from 100 to 40 over 1 second shows 70 at 0.5 s.
    /// </summary>
    IEnumerator gemsGoDown(int beginValue, int endValue, float timeToRun = 1f) {
        float timer = 0f;
        while (timer < timeToRun) {
            // The cast truncates toward zero, so intermediate values are whole numbers.
            DisplayedGemCount.text = ((int) Mathf.Lerp(beginValue, endValue, timer / timeToRun)).ToString();
            timer += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        // The last loop step runs with a fraction below 1, so the exact end value is written here.
        DisplayedGemCount.text = endValue.ToString();
        yield break;
    }

    void LoadAllEquipment() 
    {
        // Every enum value gets a list, including None and Potions; equipment in slots the tab
        // switch does not map lands in None.
        var storeTabArray = (StoreTab[]) Enum.GetValues(typeof(StoreTab));
        foreach (var tab in storeTabArray)
        {
            _allEquipment[tab] = new List<EquipmentInventory.EquipmentInstance>();
        }

        // Stays 0, so every instance is created with 0 as its second argument.
        int levelCount = 0;
        List<VirtualGood> categoryGoods = new List<VirtualGood>();
        foreach (ItemDatabase.ItemData itemData in LevelScript.ItemDatabase.Data) 
        {
            // temporarily remove transmutation orbs
            if (itemData.Slot == EquipmentSlot.ACCESSORY &&  itemData.Name.Contains("TRANSORB"))
            {
                continue;
            }

            EquipmentInventory.EquipmentInstance equipment = new EquipmentInventory.EquipmentInstance(itemData, levelCount);
            // Must run before the filter and pricing below, because it sets Level, Price,
            // LevelRequirement, Name and Description.
            AutoGenerateAndSetAttributes(equipment);

            // Don't add equipment if character is past maxed level (i.e. don't add Leather Armor if Nate is level 5)
            switch(equipment.ItemData.Slot)
            {
                case EquipmentSlot.ACCESSORY:
                case EquipmentSlot.KNUCKLES:
                case EquipmentSlot.KERCHIEF_SLOT:
                    if (equipment.ItemData.Level >= 5) {continue;}
                    break;
                case EquipmentSlot.ARMOR:
                case EquipmentSlot.HELMET:
                case EquipmentSlot.JITTE:
                case EquipmentSlot.STAFF:
                    if (equipment.ItemData.Level >= 9) {continue;}
                    break;
                default:
                    break;
            }

            PurchaseType type = new PurchaseWithVirtualItem("currency_gem", equipment.ItemData.Price); 
            // The Soomla item ID is equipment.ID; the display name and description come from
            // AutoGenerateAndSetAttributes.
            categoryGoods.Add(new SingleUseVG(equipment.ItemData.Name, equipment.ItemData.Description, equipment.ID, type));

            if (equipment.ItemData.Slot == EquipmentSlot.JITTE || equipment.ItemData.Slot == EquipmentSlot.STAFF || equipment.ItemData.Slot == EquipmentSlot.KNUCKLES || equipment.ItemData.Slot == EquipmentSlot.KERCHIEF_SLOT)
            {
                _uniqueItemSet.Add(equipment.ID);
            }

            StoreTab currTab = StoreTab.None;
            switch (equipment.ItemData.Slot)
            {
            case EquipmentSlot.JITTE:
            case EquipmentSlot.STAFF:
            case EquipmentSlot.KNUCKLES:
            case EquipmentSlot.KERCHIEF_SLOT:
                currTab = StoreTab.Weapons;
                break;
            case EquipmentSlot.ARMOR:
            case EquipmentSlot.HELMET:
                currTab = StoreTab.Armor;
                break;
            case EquipmentSlot.ACCESSORY:
                currTab = StoreTab.Accessories;
                break;
            default:
                break;
            }
            // Equipment whose slot is not mapped above goes into the None list.
            _allEquipment[currTab].Add(equipment);
        }

        // Sorted as strings by display name, so "+10" comes before "+2" within the same item
        // family.
        _allEquipment[StoreTab.Weapons] = _allEquipment[StoreTab.Weapons].OrderBy(x => x.ItemData.Name).ToList();
        _allEquipment[StoreTab.Armor]   = _allEquipment[StoreTab.Armor].OrderBy(x => x.ItemData.Name).ToList();
        _allEquipment[StoreTab.Accessories]    = _allEquipment[StoreTab.Accessories].OrderBy(x => x.ItemData.Name).ToList();

        List<string> categoryGoodIDs = new List<string>();
        categoryGoods.ForEach(x => categoryGoodIDs.Add(x.ItemId));
        // The category lists the IDs of the goods registered here, in database order.
        LightsApprenticeStoreAssets.EquipmentCategory = new VirtualCategory("Equipment", categoryGoodIDs);
        _laStoreAssets.AddGoods(categoryGoods);

        _hasAllEquipmentBeenLoaded = true;
    }

    /// <summary>
    /// code related to the dynamically generated equipment name, levelreqs, etc.
    /// </summary>
    /// <param name="item"></param>
    void AutoGenerateAndSetAttributes(EquipmentInventory.EquipmentInstance item)
    {
        item.ItemData.Price = ConvertEquipmentTypeToPrice(item);
        item.ItemData.LevelRequirement = ConvertEquipmentTypeToLevelRequirement(item);
        item.ItemData.Description = ConvertEquipmentStatsToString(item);

        item.ItemData.Name = item.ID.Replace("ACC_", string.Empty);
        string[] components = item.ItemData.Name.Split('_');
        // e.g. pwrring_4
        string name = components[0];

        switch (name)
        {
        case "PWRRING":
            name = "Power Ring";
            break;
        case "CRITRING":
            name = "Critical Ring";
            break;
        case "SPDRING":
            name = "Speed Ring";
            break;
        case "SMRRING":
            name = "Smart Ring";
            break;
        case "TRANSORB":
            name = "Transformation Orb";
            break;
        case "KERCHIEF":
            name = "Kerchief";
            break;
        default:
            break;
        }

        // A suffix of 1 gives level 0 and no "+" tag.
        int itemLevel = int.Parse(components[1]) - 1;
        String level = itemLevel == 0 ? string.Empty : "+" + itemLevel.ToString();

        item.ItemData.Name = name + level;
        item.ItemData.Level = itemLevel;

        switch(item.ItemData.Slot)
        {
        case EquipmentSlot.JITTE:
        item.ItemData.IconSpriteName = "icon_equip_weapon_nate";
            break;
        case EquipmentSlot.STAFF:
        item.ItemData.IconSpriteName = "icon_equip_weapon_tlob";
            break;
        case EquipmentSlot.KNUCKLES:
        item.ItemData.IconSpriteName = "icon_equip_mya";
            break;
        case EquipmentSlot.ARMOR:
        item.ItemData.IconSpriteName = "icon_equip_armor";
            break;
        case EquipmentSlot.HELMET:
        item.ItemData.IconSpriteName = "icon_equip_helmet";
            break;
        case EquipmentSlot.ACCESSORY:
        item.ItemData.IconSpriteName = "icon_equip_accessory";
            break;
        case EquipmentSlot.KERCHIEF_SLOT:
        item.ItemData.IconSpriteName = "icon_equip_ixvanix";
            break;
        default:
            break;
        }
    }

    /// <summary>
    /// Each nonzero bonus adds "Label +value,", and the trailing comma then becomes a newline.
    /// Damage and spell ranges follow on their own lines. For example, Strength 3 and Speed 2 give
    /// "Strength +3,Speed +2\n".
    /// </summary>
    string ConvertEquipmentStatsToString(EquipmentInventory.EquipmentInstance equipment)
    {
        StringBuilder sb = new StringBuilder();

        ItemDatabase.ItemData data = equipment.ItemData;
        sb.Append(data.StrengthBonus == 0 ? string.Empty : "Strength +" + data.StrengthBonus + ",");
        sb.Append(data.SpeedBonus == 0 ? string.Empty : "Speed +" + data.SpeedBonus + ",");
        sb.Append(data.IntellectBonus == 0 ? string.Empty : "Intelligence +" + data.IntellectBonus + ",");
        sb.Append(data.DefenseBonus == 0 ? string.Empty : "Defense+" + data.DefenseBonus + ",");
        sb.Append(data.IncreaseCriticalStrikeChance == 0 ? string.Empty : "Critical chance +" + data.IncreaseCriticalStrikeChance + "%,");
        sb.Append(data.IncreasEvadeChance == 0 ? string.Empty : "EVD+" + data.IncreasEvadeChance + ",");
        //Remove last comma
        if(sb.ToString().Length > 0)
        {
            sb.Remove(sb.Length - 1,1);
            sb.Append("\n");
        }
        
        // The range is shown when either end is nonzero, for example "Dmg:0-4".
        if(data.MinBonusDamage != 0 || data.MaxBonusDamage !=0)
        {
            sb.Append("Dmg:");
            sb.Append(data.MinBonusDamage);
            sb.Append("-");
            sb.Append(data.MaxBonusDamage);
            sb.Append("\n");
        }
        if(data.MinSpellDamage != 0 || data.MaxSpellDamage !=0)
        {
            sb.Append("MgDmg:");
            sb.Append(data.MinSpellDamage);
            sb.Append("-");
            sb.Append(data.MaxSpellDamage);
            sb.Append("\n");
        }

        return sb.ToString();
    }

    // helper methods
    int ConvertEquipmentTypeToLevelRequirement(EquipmentInventory.EquipmentInstance equipment)
    {
        string rawID = equipment.ItemData.ID.Replace("ACC_", string.Empty);
        string[] components = rawID.Split('_');
        int itemLevel = int.Parse(components[1]) - 1;

        int baseValue = 0;
        int multiplier = 0;
        
        switch(equipment.ItemData.Slot)
        {
        case EquipmentSlot.JITTE:
        case EquipmentSlot.STAFF:
            baseValue = 0;
            multiplier = 2;
            break;
        case EquipmentSlot.KNUCKLES:
        case EquipmentSlot.KERCHIEF_SLOT:
            baseValue = 8;
            multiplier = 2;
            break;
        case EquipmentSlot.ARMOR:
        case EquipmentSlot.HELMET:
            baseValue = 0;
            multiplier = 3;
            break;
        case EquipmentSlot.ACCESSORY:
            baseValue = 4;
            multiplier = 4;
            break;
        default:
            break;
        }

        int levelRequirement = baseValue + (itemLevel * multiplier);
        return levelRequirement;
    }

    /// <summary>
    /// Returns the gem price as base + level × multiplier. For example, a JITTE ending in _3 gives
    /// 24 + 2 × 24 = 72, and a non-orb ACCESSORY ending in _2 gives 180 + 180 = 360. Unlisted slots
    /// cost 0.
    /// </summary>
    int ConvertEquipmentTypeToPrice(EquipmentInventory.EquipmentInstance equipment)
    {
        string rawID = equipment.ItemData.ID.Replace("ACC_", string.Empty);
        string[] components = rawID.Split('_');
        int itemLevel = int.Parse(components[1]) - 1;

        int baseValue = 0;
        int multiplier = 0;
        
        switch (equipment.ItemData.Slot)
        {
        case EquipmentSlot.JITTE:
        case EquipmentSlot.STAFF:
            baseValue = 24;
            multiplier = 24;
            break;
        case EquipmentSlot.KNUCKLES:
        case EquipmentSlot.KERCHIEF_SLOT:
            baseValue = 120;
            multiplier = 24;
            break;
        case EquipmentSlot.ARMOR:
        case EquipmentSlot.HELMET:
            baseValue = 60;
            multiplier = 60;
            break;
        case EquipmentSlot.ACCESSORY:
            // Transmutation orbs
            if (equipment.ID.Contains("TRANSORB"))
            {
                baseValue = 120;
                multiplier = 120;
            }
            else
            {
                baseValue = 180;
                multiplier = 180;
            }
            break;
        default:
            break;
        }

        int price = baseValue + (itemLevel * multiplier);
        return price;
    }

    /// <summary>
    /// Each call appends these 13 potions to the static list and registers them. The Soomla ID is
    /// LocalizationNameId, which is also used for level gating and for finding owned stacks.
    /// </summary>
    void LoadAllPotions()
    {
        _allPotions.Add(new HealingPotionSmall());
        _allPotions.Add(new HealingPotionMedium());
        _allPotions.Add(new HealingPotionLarge());
        _allPotions.Add(new SpiritPotionSmall());
        _allPotions.Add(new SpiritPotionMedium());
        _allPotions.Add(new SpiritPotionLarge());
        _allPotions.Add(new HealingPotionAllSmall());
        _allPotions.Add(new HealingPotionAllMedium());
        _allPotions.Add(new HealingPotionAllLarge());
        _allPotions.Add(new CurePotionSmall());
        _allPotions.Add(new RevivePotionSmall());
        _allPotions.Add(new RevivePotionMedium());
        _allPotions.Add(new RevivePotionLarge());


        List<VirtualGood> categoryGoods = new List<VirtualGood>();
        for (int i = 0; i < _allPotions.Count; i++)
        {
            PurchaseType type = new PurchaseWithVirtualItem("currency_gem", _allPotions[i].Price); 
            categoryGoods.Add(new SingleUseVG(_allPotions[i].Name, _allPotions[i].Description, _allPotions[i].LocalizationNameId, type));
        }
        
        List<string> categoryGoodIDs = new List<string>();
        categoryGoods.ForEach(x => categoryGoodIDs.Add(x.ItemId));
        LightsApprenticeStoreAssets.PotionsCategory = new VirtualCategory("Potions", categoryGoodIDs);
        _laStoreAssets.AddGoods(categoryGoods);
    }

    /// <summary>
    /// Hides both store panels and shows the gem store canvas.
    /// </summary>
    public void SwitchToGemStore()
    {
        GemStoreCanvas.SetActive(true);
        InsufficientGemsPopup.SetActive(false);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Rebuilds only when the tab changes, clearing the detail texts, filling buttons and then
    /// selecting the first button or showing an empty-tab message.
    /// </summary>
    public void ShowMenu(StoreTab tabToShow = StoreTab.Potions)
    {
        // change menu
        if (_currentTab != tabToShow)
        {
            _currentTab = tabToShow;

            DisplayedItemDescription.text = string.Empty;
            DisplayedOwnedCount.text = string.Empty;
            DisplayedItemName.text = string.Empty;

            if (tabToShow == StoreTab.Potions)
            {
                SetupPotionButtons();
            }
            else
            {
                SetupEquipmentButtons(tabToShow);
            }

            // An inactive first button means the pool exists but SetupButtons deactivated all of
            // it because nothing passed the level filter.
            if (_buyableItemButtons.Count == 0 || !_buyableItemButtons[0].gameObject.activeSelf)
            {
                DisplayedItemDescription.text = "No items in this category - Play the game to unlock new items to buy.";
                _selectedItem = null;
            }
            else
            {
                SelectButton(_buyableItemButtons[0]);
            }
        }
    }

    public enum StoreTab { None, Weapons, Armor, Accessories, Potions }

    #region UI Action Methods
    public void ShowWeaponsMenu()
    {
        ShowMenu(StoreTab.Weapons);
    }

    public void ShowArmorsMenu()
    {
        ShowMenu(StoreTab.Armor);
    }

    public void ShowAccessoriesMenu()
    {
        ShowMenu(StoreTab.Accessories);
    }

    public void ShowPotionsMenu()
    {
        ShowMenu(StoreTab.Potions);
    }

    /// <summary>
    /// Rebuilds buttons for whatever tab was current and then shows Potions; after a Close,
    /// _currentTab is None, so ShowMenu rebuilds.
    /// </summary>
    public void Open()
    {
        InsufficientGemsPopup.gameObject.SetActive(false);
        SetupEquipmentButtons(_currentTab);
        gameObject.SetActive(true);
        ShowMenu(StoreTab.Potions);
    }

    /// <summary>
    /// Restores the buy button state here because deactivating the GameObject stops a running fade
    /// coroutine before it can re-enable the button.
    /// </summary>
    public void Close()
    {
        BuyButtonPressed.SetActive(false);
        BuyButton.GetComponent<Button>().enabled = true;

        InsufficientGemsPopup.gameObject.SetActive(false);
        gameObject.SetActive(false);
        _currentTab = StoreTab.None;
    }
    #endregion

    /// <summary>
    /// Uses Nate's level, or 0 with a logged error when Nate is null, keeps the tab's items whose
    /// LevelRequirement is at or below it, fills the first N pooled buttons and resizes the scroll
    /// content.
    /// </summary>
    void SetupEquipmentButtons(StoreTab tabToShow)
    {
        // only show equipment items with the correct level requirement
        List<EquipmentInventory.EquipmentInstance> ownedItems = InstancedMonoBehaviour<PlayerInventory>.Instance.EquipmentInventory.AllItemsInInventory;

        List<EquipmentInventory.EquipmentInstance> itemsToShow = new List<EquipmentInventory.EquipmentInstance>();
        int currLevel = 0;
        if(InstancedMonoBehaviour<PlayerTeam>.Instance.Nate != null)
        {
            currLevel = InstancedMonoBehaviour<PlayerTeam>.Instance.Nate.Level;
        }
        else
        {
            Debug.LogError("Nate level can not be retrieved!!!");
        }
        
        foreach (EquipmentInventory.EquipmentInstance eq in _allEquipment[tabToShow])
        {
            if (currLevel >= eq.ItemData.LevelRequirement)
            {
                itemsToShow.Add(eq);
            }
        }

        int numInstatiatedButtons = _buyableItemButtons.Count;
        int numButtonsNeeded = itemsToShow.Count;

        SetupButtons(numInstatiatedButtons, numButtonsNeeded);

        for (int i = 0; i < numButtonsNeeded; i++)
        {
            _buyableItemButtons[i].gameObject.SetActive(true);
            // Rows stack downward; with a height of 50 they sit at y 0, -50, -100 and so on.
            _buyableItemButtons[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(0, i * -_buttonHeight);
            _buyableItemButtons[i].SetButton(itemsToShow[i]);
        }
        // The content is one row taller than the item count, with a fixed width of 200.
        ButtonsParent.GetComponent<RectTransform>().sizeDelta = new Vector2(200, (itemsToShow.Count + 1) * _buttonHeight);
    }

    /// <summary>
    /// The level requirement comes from the ID text: 12 if it contains LARGE, otherwise 6 if it
    /// contains MEDIUM, otherwise 1. LARGE is checked first.
    /// </summary>
    void SetupPotionButtons()
    {
        // only show potions with the correct level requirement
        List<Item> itemsToShow = new List<Item>();
        int currLevel = 0;
        if(InstancedMonoBehaviour<PlayerTeam>.Instance.Nate != null)
        {
            currLevel = InstancedMonoBehaviour<PlayerTeam>.Instance.Nate.Level;
        }
        else
        {
            Debug.LogError("Nate level can not be retrieved!!!");
        }
        
        foreach (Item potion in _allPotions)
        {
            int levelRequirement = 1;
            if (potion.LocalizationNameId.Contains("LARGE"))
            {
                levelRequirement = 12;
            }
            else if (potion.LocalizationNameId.Contains("MEDIUM"))
            {
                levelRequirement = 6;
            }

            if (currLevel >= levelRequirement)
            {
                itemsToShow.Add(potion);
            }
        }

        int numInstatiatedButtons = _buyableItemButtons.Count;
        int numButtonsNeeded = itemsToShow.Count;


        SetupButtons(numInstatiatedButtons, numButtonsNeeded);

        for (int i = 0; i < numButtonsNeeded; i++)
        {
            _buyableItemButtons[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(0, i * -_buttonHeight);
            _buyableItemButtons[i].SetButton(itemsToShow[i]);
            
            _buyableItemButtons[i].gameObject.SetActive(true);
        }
        ButtonsParent.GetComponent<RectTransform>().sizeDelta = new Vector2(200, (itemsToShow.Count + 1) * _buttonHeight);
    }

    /// <summary>
    /// Either deactivates surplus buttons or instantiates missing ones; it never reactivates
    /// buttons, so callers activate the first buttonsNeeded themselves.
    /// </summary>
    void SetupButtons(int buttonsInstantiated, int buttonsNeeded)
    {
        if (buttonsInstantiated > buttonsNeeded)
        {
            // Deactivates the buttons from index buttonsNeeded to the end of the pool.
            _buyableItemButtons.GetRange(buttonsNeeded, _buyableItemButtons.Count - buttonsNeeded).ForEach(x => x.gameObject.SetActive(false));
        }
        else
        {
            while (buttonsInstantiated < buttonsNeeded)
            {
                BuyableItemButton newButton = Instantiate(BuyableItemButtonPrefab);

                // Only the very first button created while the pool is empty sets the row height.
                if (buttonsInstantiated == 0)
                {
                    _buttonHeight = newButton.GetComponent<Image>().rectTransform.sizeDelta.y;
                }

                // The lambda captures this button's own local, so each button selects itself.
                newButton.GetComponent<Button>().onClick.AddListener(() => SelectButton(newButton));
                newButton.transform.SetParent(ButtonsParent.transform);
                // SetParent keeps world space by default, so the local scale is reset after
                // parenting under the canvas.
                newButton.transform.localScale = Vector3.one;

                _buyableItemButtons.Add(newButton);

                buttonsInstantiated++;
            }
        }
    }

    /// <summary>
    /// Updates the texts before storing the selection; OnBuyButtonClicked calls this again after a
    /// purchase to refresh the owned count.
    /// </summary>
    public void SelectButton(BuyableItemButton button)
    {
        UpdateDescriptionText(button);

        _selectedItem = button;
    }

    /// <summary>
    /// Update item purchase description text with name, description, and count.
    /// </summary>
    /// <param name="button">Button that was pressed.</param>
    void UpdateDescriptionText(BuyableItemButton button)
    {
        string name = button.IsEquipment ? button.Equipment.ItemData.Name : button.Potion.Name;
        string description = button.IsEquipment ? button.Equipment.ItemData.Description : button.Potion.Description;
        DisplayedItemName.text = name;
        DisplayedItemDescription.text = description;

        int currInventoryCount = 0;
        if (button.IsEquipment)
        {
            InstancedMonoBehaviour<PlayerInventory>.Instance.EquipmentInventory.UpdateEquipmentCountMap();
            currInventoryCount = InstancedMonoBehaviour<PlayerInventory>.Instance.EquipmentInventory.GetInventoryEquipmentCount(button.StoreID);
        }
        else
        {
            currInventoryCount = 0;
            if (InstancedMonoBehaviour<PlayerInventory>.Instance != null)
            {
                Item _tempP = InstancedMonoBehaviour<PlayerInventory>.Instance.Items.Find(x => x.LocalizationNameId == button.StoreID);
                currInventoryCount = (_tempP == null) ? 0 : _tempP.StackCount;
            }
        }

        DisplayedOwnedCount.text = "Owned: " + currInventoryCount;
    }

    /// <summary>
    /// Unique items already owned in Soomla are refused silently. Otherwise, if affordable, the
    /// purchase goes through Soomla, the game inventory is updated and saved, the texts are
    /// refreshed and the button animates; if not affordable, the insufficient-gems popup opens.
    /// </summary>
    public void OnBuyButtonClicked()
    {
        if (_selectedItem != null)
        {
            string selectedID = _selectedItem.StoreID;

            // Check if it's a unique item and if we already have it
            if (_uniqueItemSet.Contains(selectedID))
            {
                // Ownership is checked against the Soomla balance, not against PlayerInventory.
                if (StoreInventory.GetItemBalance(selectedID) >= 1)
                {
                    return;
                }
            }
            
            // Insufficient gem popup
            if (StoreInventory.CanAfford(selectedID))
            {
                string tempItemName = _selectedItem.StoreID;
                // The gems spent here reach the counter through the currency-balance handler added
                // in TryInitialize.
                StoreInventory.BuyItem(tempItemName);

                if (_selectedItem.IsEquipment)
                {                    
                    // The game's own inventory is separate from the Soomla balance, so it is
                    // updated and saved here as well.
                    InstancedMonoBehaviour<PlayerInventory>.Instance.EquipmentInventory.AddItemByID(_selectedItem.StoreID);
                    InstancedMonoBehaviour<PlayerInventory>.Instance.EquipmentInventory.Save();                    
                }
                else
                {
                    InstancedMonoBehaviour<PlayerInventory>.Instance.AddItem(Item.CreatePotion(_selectedItem.Potion.TypeOfPotion), 1, itemBought: true);
                    InstancedMonoBehaviour<PlayerInventory>.Instance.SaveItemInventory();
                }

                SelectButton(_selectedItem);

                if (BuyButton != null && BuyButtonPressed != null)
                {
                    // The button stays disabled until the fade coroutine finishes, blocking repeat
                    // purchases; the current scale is captured so it can be restored.
                    BuyButton.GetComponent<Button>().enabled = false;

                    Vector3 current = BuyButtonPressed.GetComponent<RectTransform>().localScale;
                    BuyButtonPressed.SetActive(true);

                    StartCoroutine(FadeInAndDisplayNewSprite(BuyButtonPressed, BuyButton, 0.8f, current));
                }
            }
            // you have to buy gems, not _selected item
            else
            {
                InsufficientGemsPopup.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Runs the scale coroutine to completion, waits 0.1 s, fades the image over timer seconds and
    /// its text over timer − 0.2 s (0.8 and 0.6 s as called), waits 0.9 s, then hides the item,
    /// restores its scale and re-enables the button.
    /// </summary>
    private IEnumerator FadeInAndDisplayNewSprite( GameObject item, GameObject itemButton, float timer, Vector3 scale)
    {
        // Fade-in effect for item icons after purchase
        yield return StartCoroutine(UIHelper.ChangeScaleCoroutine(item.GetComponent<RectTransform>(), 1.2f, 0.3f));

        yield return new WaitForSeconds(0.1f);

        item.GetComponent<Image>().CrossFadeAlpha(0, timer, false);
        item.GetComponentInChildren<Text>().CrossFadeAlpha(0, timer - 0.2f, false);

        yield return new WaitForSeconds(0.9f);
        item.SetActive(false);
        item.GetComponent<RectTransform>().localScale = scale;
        itemButton.GetComponent<Button>().enabled = true;

    }

    /// <summary>
    /// Sets the enabled state of each Collider that FindObjectsOfType returns to shouldBlock, and
    /// logs the call.
    /// </summary>
    void MasterBlock(bool shouldBlock)
    {

        Collider[] allColliders = GameObject.FindObjectsOfType<Collider>();
        Debug.Log("MASTER BLOCKING!!! " + shouldBlock);

        foreach (Collider col in allColliders)
        {
            col.enabled = shouldBlock;
        }
    }
}
