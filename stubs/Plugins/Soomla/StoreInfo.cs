// Replacement for Soomla's StoreInfo: the catalogue read from the game's IStoreAssets at SoomlaStore.Initialize.
using System.Collections.Generic;

namespace Soomla.Store
{
	public static class StoreInfo
	{
		public static List<VirtualCurrency> Currencies = new List<VirtualCurrency>();
		public static List<VirtualCurrencyPack> CurrencyPacks = new List<VirtualCurrencyPack>();
		public static List<VirtualGood> Goods = new List<VirtualGood>();
		public static List<VirtualCategory> Categories = new List<VirtualCategory>();

		static readonly Dictionary<string, VirtualItem> _items = new Dictionary<string, VirtualItem>();

		/// <summary>The catalogue item with this id, or null when the store does not know it (no caller catches a not-found exception).</summary>
		public static VirtualItem GetItemByItemId(string itemId)
		{
			VirtualItem item;
			return itemId != null && _items.TryGetValue(itemId, out item) ? item : null;
		}

		internal static void SetStoreAssets(IStoreAssets assets)
		{
			Currencies = new List<VirtualCurrency>(assets.GetCurrencies() ?? new VirtualCurrency[0]);
			CurrencyPacks = new List<VirtualCurrencyPack>(assets.GetCurrencyPacks() ?? new VirtualCurrencyPack[0]);
			Goods = new List<VirtualGood>(assets.GetGoods() ?? new VirtualGood[0]);
			Categories = new List<VirtualCategory>(assets.GetCategories() ?? new VirtualCategory[0]);
			_items.Clear();
			foreach (VirtualItem item in Currencies) Add(item);
			foreach (VirtualItem item in CurrencyPacks) Add(item);
			foreach (VirtualItem item in Goods) Add(item);
			SoomlaUtils.LogDebug("SOOMLA StoreInfo", "catalogue version " + assets.GetVersion() + ": " + Currencies.Count + " currencies, "
				+ CurrencyPacks.Count + " currency packs, " + Goods.Count + " goods, " + Categories.Count + " categories");
		}

		static void Add(VirtualItem item)
		{
			if (item != null && item.ItemId != null)
				_items[item.ItemId] = item;
		}

		/// <summary>The market items of every catalogue item paid through the market.</summary>
		internal static List<MarketItem> MarketItems()
		{
			List<MarketItem> list = new List<MarketItem>();
			foreach (VirtualItem item in _items.Values)
			{
				PurchasableVirtualItem pvi = item as PurchasableVirtualItem;
				PurchaseWithMarket market = pvi == null ? null : pvi.PurchaseType as PurchaseWithMarket;
				if (market != null && market.MarketItem != null)
					list.Add(market.MarketItem);
			}
			return list;
		}
	}
}
