// The store job: a potion bought for gems lands in the inventory; too few gems show the popup; a gem
// pack through the market answers unpaid.
using System.Linq;
using Play;
using Soomla.Store;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	public class StoreTests : GameTest
	{
		/// <summary>
		/// Text reads a uGUI Text label found by its path in the scene.
		/// </summary>
		static string Text(string path) => InputScript.Find(path).GetComponent<Text>().text;
		/// <summary>
		/// Input continues the scene that is already running with more script lines instead of
		/// loading it again.
		/// </summary>
		static void Input(params string[] lines) => InputScript.Parse(lines).Play();

		[Fact]
		public void BuyingAPotionTakesItsPriceAndPutsItInTheInventory()
		{
			// The gem balance is seeded through the pref the store inventory reads, here 20.
			Play("Store", "pref soomla.balance.currency_gem 20", "click GameMenu/MenuParent/MenuButton", "wait 0.6", "click Buttons/StoreButton");
			Assert.Equal("Small Healing Potion", Text("ItemStoreUI/ItemName"));
			Assert.Equal("Owned: 0", Text("ItemStoreUI/OwnedCount"));
			Assert.False(Logged("Missing localization"));
			// at level 1 only the small potions are listed (medium needs 6, large 12)
			Assert.Equal(5, Object.FindObjectsOfType<BuyableItemButton>().Length);
			Input("click ItemStoreUI/BuyButton", "wait 1.5");
			// 20 - 12 = 8, so the small healing potion costs 12 gems.
			Assert.Equal(8, StoreInventory.GetItemBalance("currency_gem"));
			Assert.Equal("8", Text("ItemStoreUI/GemCount"));
			Assert.Equal("Owned: 1", Text("ItemStoreUI/OwnedCount"));
			Assert.Equal(1, PlayerInventory.Instance.Items.OfType<HealingPotionSmall>().Single().StackCount);
			// The inventory is saved to PlayerPrefs as a string containing entries like id_count.
			Assert.Contains("HealingPotionSmall_1", PlayerPrefs.GetString("PlayerInventory"));
			Assert.False(InputScript.Find("ItemStoreUI/BuyButton").transform.parent.Find("InsufficientGemsPopup").gameObject.activeSelf);

			// 8 gems do not cover 12: the popup shows and nothing changes
			Input("click ItemStoreUI/BuyButton", "wait 0.5");
			Assert.True(InputScript.Find("ItemStoreUI/InsufficientGemsPopup").activeSelf);
			Assert.Equal(8, StoreInventory.GetItemBalance("currency_gem"));
			Assert.Equal("Owned: 1", Text("ItemStoreUI/OwnedCount"));
		}

		[Fact]
		public void AWeaponAlreadyOwnedIsNotBoughtAgain()
		{
			// With 100 gems, the weapons tab's first item is bought once.
			Play("Store", "pref soomla.balance.currency_gem 100", "click GameMenu/MenuParent/MenuButton", "wait 0.6", "click Buttons/StoreButton",
				"click ItemStoreUI/WeaponsTab", "click ItemStoreUI/BuyButton", "wait 1.5");
			Assert.Equal("Jitte", Text("ItemStoreUI/ItemName"));
			// 100 - 24 = 76, so the Jitte costs 24 gems.
			Assert.Equal(76, StoreInventory.GetItemBalance("currency_gem"));
			// A second buy must leave the balance at 76 and keep a single JITTE_1 entry.
			Input("click ItemStoreUI/BuyButton", "wait 1.5");
			Assert.Equal(76, StoreInventory.GetItemBalance("currency_gem"));
			Assert.Single(PlayerInventory.Instance.EquipmentInventory.AllItemsInInventory, e => e.ID == "JITTE_1");
			Assert.Equal("Owned: 1", Text("ItemStoreUI/OwnedCount"));
		}

		[Fact]
		public void AGemPackThroughTheMarketIsCancelledAndChangesNoBalance()
		{
			// The pack is confirmed through the market, which cancels it in this run.
			Play("Store", "pref soomla.balance.currency_gem 8", "click GameMenu/MenuParent/MenuButton", "wait 0.6", "click Buttons/StoreButton",
				"click ItemStoreUI/GetGemsButton", "click GemPack_100/BuyPack", "click ConfirmPurchase/YesButton");
			Assert.True(Logged("market purchase of gems_100 cancelled"));
			Assert.Equal(8, StoreInventory.GetItemBalance("currency_gem"));
			// Both the stored balance and the gem store's label must still read 8.
			Assert.Equal("Gem Balance: 8", Text("GemStoreUI/GemBalance"));
		}
	}
}
