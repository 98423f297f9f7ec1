using Soomla.Store;
using System.Collections.Generic;

/// <summary>
/// This is the catalogue given to SoomlaStore. Every item listed here must also be returned by one
/// of the Get methods, or the store will not know about it.
/// </summary>
public class LAStoreAssets : IStoreAssets {
	/// <summary>
	/// see parent.
	/// </summary>
	int IStoreAssets.GetVersion() {
		// Soomla compares this version to decide when to reload the stored catalogue. Raise it
		// whenever the items change.
		return 0;
	}

	/// <summary>
	/// see parent.
	/// </summary>
	VirtualCurrency[] IStoreAssets.GetCurrencies() {
		return new VirtualCurrency[]{COIN_CURRENCY};
	}

	/// <summary>
	/// see parent.
	/// </summary>
	VirtualGood[] IStoreAssets.GetGoods() {
		// HELMET1 is not in this list. It is reached only through HELMETS_CATEGORY.
		return new VirtualGood[]{UNLOCK_CHAPTER2, UNLOCK_CHAPTER3, UNLOCK_CHAPTER4};
	}

	/// <summary>
	/// see parent.
	/// </summary>
	VirtualCurrencyPack[] IStoreAssets.GetCurrencyPacks() {
		return new VirtualCurrencyPack[]{HUND_COIN_PACK};
	}

	/// <summary>
	/// see parent.
	/// </summary>
	VirtualCategory[] IStoreAssets.GetCategories() {
		return new VirtualCategory[]{HELMETS_CATEGORY};
	}

	// CURRENCIES //////////////////////////////////////////////
	public static VirtualCurrency COIN_CURRENCY = new VirtualCurrency(
		"Gem",             // name
		"Gem Currency",    // description
		"gem_currency_ID"  // item id
		);

	/// <summary>
	/// This grants 50 gems, not the 100 its name states. The currency id must match COIN_CURRENCY's
	/// item id exactly.
	/// </summary>
	public static VirtualCurrencyPack HUND_COIN_PACK = new VirtualCurrencyPack(
		"100 Gems",                       // name
		"100 gems pack",                  // description
		"gems_100_pack_ID",               // item id
		50,                             // number of currencies in the pack
		"gem_currency_ID",                // the currency associated with this pack
		new PurchaseWithMarket("gems_100_PROD_ID", 1.99));

	/// <summary>
	/// LifetimeVG is owned once and kept. Each chapter's market product id must match the store
	/// console.
	/// </summary>
	public static VirtualGood UNLOCK_CHAPTER2 = new LifetimeVG(
		"Chapter 2",                        // name
		"Unlocks chapter 2.",            // description
		"chapter2_ID",                   // item id
		new PurchaseWithMarket("com.torvatec.lightapp2.lappCh2", 2.99));

	public static VirtualGood UNLOCK_CHAPTER3 = new LifetimeVG(
		"Chapter 3",                        // name
		"Unlocks chapter 3.",            // description
		"chapter3_ID",                   // item id
		new PurchaseWithMarket("com.torvatec.lightapp2.lappCh3", 2.99));

	public static VirtualGood UNLOCK_CHAPTER4 = new LifetimeVG(
		"Chapter 4",                        // name
		"Unlocks chapter 4.",            // description
		"chapter4_ID",                   // item id
		new PurchaseWithMarket("com.torvatec.lightapp2.lappCh4", 2.99));

	/// <summary>
	/// The helmet costs 10 gems, which are deducted from COIN_CURRENCY's balance.
	/// </summary>
	public static VirtualGood HELMET1 = new SingleUseVG(
		"Helmet 1",                        // name
		"Buys helmet 1",            // description
		"helmet1_ID",                   // item id
		new PurchaseWithVirtualItem("gem_currency_ID", 10));

	//WRAPPERS ///////////////////////////////////////////
	public static VirtualCategory HELMETS_CATEGORY = new VirtualCategory(
		"Helmets", new List<string>(new[] { HELMET1.ItemId }));
}
