/*
 * Defines the Soomla store catalogue: one gem currency, six gem packs bought with real money, and
 * chapter-unlock goods. Soomla reads the catalogue through the IStoreAssets methods. GetGoods
 * returns any goods handed in earlier through AddGoods, followed by the three chapter unlocks.
 */
using System.Collections.Generic;
using Soomla.Store;

public class LightsApprenticeStoreAssets : IStoreAssets
{
	/// <summary>
	/// Same ID as the one given to gemCurrency and passed as the target currency of all six packs,
	/// so buying any pack credits this currency.
	/// </summary>
	public const string gemCurrencyId = "currency_gem";

	public int GetVersion()
	{
		return 1;
	}

	public static VirtualCategory PotionsCategory;

	public static VirtualCategory EquipmentCategory;

	public static VirtualCurrency gemCurrency = new VirtualCurrency("Gems", string.Empty, "currency_gem");

	/// <summary>
	/// Each pack gives its name, description, item ID, the number of gems credited and the currency
	/// ID to credit. It is bought through the market product ID and price in its
	/// PurchaseWithMarket.
	/// </summary>
	public static VirtualCurrencyPack hundredGems = new VirtualCurrencyPack("100 Gems", "Pack of 100 gems", "gems_100", 100, "currency_gem", new PurchaseWithMarket("hundred_gems_pack", 1.99));

	public static VirtualCurrencyPack twoHundredFiftyGems = new VirtualCurrencyPack("250 Gems", "Pack of 250 gems", "gems_250", 250, "currency_gem", new PurchaseWithMarket("twoHundredFifty_gems_pack", 4.99));

	public static VirtualCurrencyPack sixHundredGems = new VirtualCurrencyPack("600 Gems", "Pack of 600 gems", "gems_600", 600, "currency_gem", new PurchaseWithMarket("sixHundred_gems_pack", 9.99));

	public static VirtualCurrencyPack fourteenHundredGems = new VirtualCurrencyPack("1400 Gems", "Pack of 1400 gems", "gems_1400", 1400, "currency_gem", new PurchaseWithMarket("fourteenHundred_gems_pack", 19.99));

	public static VirtualCurrencyPack fourThousandGems = new VirtualCurrencyPack("4000 Gems", "Pack of 4000 gems", "gems_4000", 4000, "currency_gem", new PurchaseWithMarket("fourThousand_gems_pack", 49.99));

	public static VirtualCurrencyPack tenThousandGems = new VirtualCurrencyPack("10000 Gems", "Pack of 10000 gems", "gems_10000", 10000, "currency_gem", new PurchaseWithMarket("tenThousand_gems_pack", 0.0));

	/// <summary>
	/// LifetimeVG goods stay owned once bought. The three chapter unlocks are the only goods
	/// GetGoods adds on its own.
	/// </summary>
	public static VirtualGood UNLOCK_CHAPTER2 = new LifetimeVG("Chapter 2", "Unlocks chapter 2.", "chapter2_ID", new PurchaseWithMarket("com.torvatec.lightapp2.iap.lappch2", 1.99));

	public static VirtualGood UNLOCK_CHAPTER3 = new LifetimeVG("Chapter 3", "Unlocks chapter 3.", "chapter3_ID", new PurchaseWithMarket("com.torvatec.lightapp2.iap.lappch3", 2.99));

	public static VirtualGood UNLOCK_CHAPTER4 = new LifetimeVG("Chapter 4", "Unlocks chapter 4.", "chapter4_ID", new PurchaseWithMarket("com.torvatec.lightapp2.iap.lappch4", 2.99));

	/// <summary>
	/// A SingleUseVG, and not among the goods GetGoods adds, so it reaches the catalogue only if
	/// passed in through AddGoods.
	/// </summary>
	public static VirtualGood SEASON_PASS = new SingleUseVG("Season Pass", "First four chapters purchased.", "season_pass_PROD_ID", new PurchaseWithMarket("com.melvifen.lightapprentice.inapp.001", 15.0));

	private List<VirtualGood> _goods = new List<VirtualGood>();

	public VirtualCurrency[] GetCurrencies()
	{
		return new VirtualCurrency[1] { gemCurrency };
	}

	/// <summary>
	/// Appends the goods as given, with no duplicate check. Call it before GetGoods so the extra
	/// goods appear in the returned array.
	/// </summary>
	public void AddGoods(List<VirtualGood> goods)
	{
		_goods.AddRange(goods);
	}

	public VirtualGood[] GetGoods()
	{
		// Each unlock is appended only when the list lacks it, so repeated calls don't add it
		// twice, and the chapters follow any goods from AddGoods.
		if (!_goods.Contains(UNLOCK_CHAPTER2))
		{
			_goods.Add(UNLOCK_CHAPTER2);
		}
		if (!_goods.Contains(UNLOCK_CHAPTER3))
		{
			_goods.Add(UNLOCK_CHAPTER3);
		}
		if (!_goods.Contains(UNLOCK_CHAPTER4))
		{
			_goods.Add(UNLOCK_CHAPTER4);
		}
		return _goods.ToArray();
	}

	public VirtualCurrencyPack[] GetCurrencyPacks()
	{
		return new VirtualCurrencyPack[6] { hundredGems, twoHundredFiftyGems, sixHundredGems, fourteenHundredGems, fourThousandGems, tenThousandGems };
	}

	public VirtualCategory[] GetCategories()
	{
		// An empty array, so no goods are grouped into categories.
		return new VirtualCategory[0];
	}
}
