// Scenes of the store job: the store canvas (item store: item buttons, buy button, texts, the
// not-enough-gems popup; gem store: balance, a gem pack panel for "gems_100", the purchase confirmation)
// with the game menu's store button, over Nate's party and the inventory.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using static Play.SceneKit;

namespace Play
{
	public static class StoreScenes
	{
		/// <summary>
		/// Used both to register the prefab and to load it in ItemStore, so the key and the
		/// Resources path match.
		/// </summary>
		public const string BuyableItemButtonPrefabPath = "Play/BuyableItemButton";

		public static void Register()
		{
			SceneKit.Register("Store", BuildStore);
			EngineHost.RegisterPrefab(BuyableItemButtonPrefabPath, BuyableItemButtonPrefab);
		}

		public static void BuildStore()
		{
			// The camera, localization, party, level script and inventory are created before
			// StoreUI, and the game menu last.
			ProgressionScenes.UICamera();
			Add<LocalizationData>(Root("LocalizationData"));
			ProgressionScenes.NateParty();
			Add<LevelScript_Chapter2_Scene4>(Root("LevelScript"));
			// The inventory starts with an empty quest item list, not null.
			Add<PlayerInventory>(Root("PlayerInventory"), i => i.questItems = new List<NamedQuestItem>());
			StoreUI();
			ProgressionScenes.GameMenu();
		}

		/// <summary>The store canvas: StoreUIState over the item store (open at load, it builds the catalogue
		/// and closes the store) and the gem store.</summary>
		public static StoreUIState StoreUI()
		{
			var go = Root("StoreUI");
			// Adding RectTransform replaces the root's plain Transform, making it a uGUI object.
			go.AddComponent<RectTransform>();
			Add<CanvasScaler>(go);
			var state = Add<StoreUIState>(go);
			// The gem store is built first because ItemStore needs its GameObject for
			// GemStoreCanvas.
			state.GemStoreUI = GemStore(go);
			state.ItemStoreUI = ItemStore(go, state.GemStoreUI.gameObject);
			return state;
		}

		static ItemStoreUI ItemStore(GameObject canvas, GameObject gemStore)
		{
			var go = Child(canvas, "ItemStoreUI");
			Add<AudioSource>(go);
			var store = go.AddComponent<ItemStoreUI>();
			store.StoreBuySound = new AudioClip("store_buy", 0.5f);
			store.GemStoreCanvas = gemStore;
			// GetField asks only for non-public instance fields, so _returnButton must be one
			// under exactly this name or SetValue throws.
			typeof(ItemStoreUI).GetField("_returnButton", BindingFlags.Instance | BindingFlags.NonPublic)
				.SetValue(store, Button(go, "ReturnButton", new Vector3(560, 300, 0), 80));
			store.DisplayedItemName = Text(go, "ItemName", new Vector3(250, 150, 0));
			store.DisplayedItemDescription = Text(go, "ItemDescription", new Vector3(250, 80, 0));
			store.DisplayedOwnedCount = Text(go, "OwnedCount", new Vector3(250, 0, 0));
			store.DisplayedGemCount = Text(go, "GemCount", new Vector3(450, 300, 0));
			store.ButtonsParent = Child(go, "Buttons", new Vector3(-300, 150, 0));
			store.ButtonsParent.AddComponent<RectTransform>();
			// The prefab registered in Register is loaded here and its BuyableItemButton component
			// taken as the template for item rows.
			store.BuyableItemButtonPrefab = Resources.Load<GameObject>(BuyableItemButtonPrefabPath).GetComponent<BuyableItemButton>();

			var buy = Button(go, "BuyButton", new Vector3(250, -150, 0), 100);
			buy.onClick.AddListener(store.OnBuyButtonClicked);
			store.BuyButton = buy.gameObject;
			store.BuyButtonPressed = Inactive(go, "BuyButtonPressed");
			// The pressed copy starts inactive at the buy button's position, so it can stand in
			// for that button.
			store.BuyButtonPressed.transform.localPosition = buy.transform.localPosition;
			store.BuyButtonPressed.AddComponent<RectTransform>();
			Add<Image>(store.BuyButtonPressed);
			Text(store.BuyButtonPressed, "Label", Vector3.zero).text = "Bought!";

			store.InsufficientGemsPopup = Inactive(go, "InsufficientGemsPopup");
			Text(store.InsufficientGemsPopup, "Label", Vector3.zero).text = "Not enough gems";

			// Tabs sit 100 apart from x = -450 to -150, each opening one category.
			Button(go, "PotionsTab", new Vector3(-450, 240, 0), 80).onClick.AddListener(store.ShowPotionsMenu);
			Button(go, "WeaponsTab", new Vector3(-350, 240, 0), 80).onClick.AddListener(store.ShowWeaponsMenu);
			Button(go, "ArmorTab", new Vector3(-250, 240, 0), 80).onClick.AddListener(store.ShowArmorsMenu);
			Button(go, "AccessoriesTab", new Vector3(-150, 240, 0), 80).onClick.AddListener(store.ShowAccessoriesMenu);
			Button(go, "GetGemsButton", new Vector3(450, -300, 0), 100).onClick.AddListener(store.SwitchToGemStore);
			return store;
		}

		static GemStoreUI GemStore(GameObject canvas)
		{
			var go = Child(canvas, "GemStoreUI");
			var gems = go.AddComponent<GemStoreUI>();
			gems.GemBalanceText = Text(go, "GemBalance", new Vector3(0, 300, 0));

			// The confirmation starts inactive; Yes calls TryPurchase and No only deactivates it
			// again.
			var popup = Inactive(go, "ConfirmPurchase");
			var confirm = Add<ConfirmPurchaseScreen>(popup, c => c.PurchaseDescription = Text(popup, "Description", new Vector3(0, 50, 0)));
			Button(popup, "YesButton", new Vector3(-100, -50, 0), 100).onClick.AddListener(confirm.TryPurchase);
			var no = Button(popup, "NoButton", new Vector3(100, -50, 0), 100);
			no.onClick.AddListener(() => popup.SetActive(false));
			gems.ConfirmPurchasePopup = confirm;

			var pack = Child(go, "GemPack_100", new Vector3(-300, 100, 0));
			Add<GemPackPanel>(pack, p =>
			{
				// The pack and the gem store share one confirmation screen.
				p.ConfirmPurchasePopup = confirm;
				p.CurrencyPackStoreID = "gems_100";
				p.PackName = Text(pack, "PackName", new Vector3(0, 60, 0));
				p.PriceText = Text(pack, "Price", new Vector3(0, -60, 0));
			});
			// BuyPack gets no listener here.
			Button(pack, "BuyPack", Vector3.zero, 100);
			Button(go, "ItemStoreButton", new Vector3(-560, -300, 0), 80).onClick.AddListener(gems.SwitchToItemStore);
			return gems;
		}

		/// <summary>A uGUI button: its box stands for its rect.</summary>
		static Button Button(GameObject parent, string name, Vector3 position, float size)
		{
			var go = Child(parent, name, position);
			go.AddComponent<RectTransform>();
			ProgressionScenes.Flat(go, size);
			Add<Image>(go);
			return Add<Button>(go);
		}

		static Text Text(GameObject parent, string name, Vector3 position)
		{
			var go = Child(parent, name, position);
			go.AddComponent<RectTransform>();
			return Add<Text>(go);
		}

		/// <summary>A row of the item list: name, price, gem icon; 200 by 60.</summary>
		static GameObject BuyableItemButtonPrefab()
		{
			var go = new GameObject("BuyableItemButton", typeof(RectTransform));
			((RectTransform)go.transform).sizeDelta = new Vector2(200, 60);
			ProgressionScenes.Flat(go, 55);
			go.AddComponent<Image>();
			go.AddComponent<Button>();
			var button = go.AddComponent<BuyableItemButton>();
			// Name, price and gem icon sit left to right at x = -40, 70 and 90 inside the 200-wide
			// row.
			button.NameText = Text(go, "Name", new Vector3(-40, 0, 0));
			button.PriceText = Text(go, "Price", new Vector3(70, 0, 0));
			button.GemSprite = Add<Image>(Child(go, "Gem", new Vector3(90, 0, 0)));
			return go;
		}
	}
}
