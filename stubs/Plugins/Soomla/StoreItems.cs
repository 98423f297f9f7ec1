// Replacement for the Soomla store's catalogue types (virtual items, purchase types, market items, categories, IStoreAssets), written from the game's callers.
using System.Collections.Generic;

namespace Soomla.Store
{
	/// <summary>The game's catalogue handed to SoomlaStore.Initialize.</summary>
	public interface IStoreAssets
	{
		int GetVersion();
		VirtualCurrency[] GetCurrencies();
		VirtualGood[] GetGoods();
		VirtualCurrencyPack[] GetCurrencyPacks();
		VirtualCategory[] GetCategories();
	}

	public abstract class VirtualItem
	{
		public string Name;
		public string Description;
		readonly string _itemId;

		protected VirtualItem(string name, string description, string itemId)
		{
			Name = name;
			Description = description;
			_itemId = itemId;
		}

		public string ItemId { get { return _itemId; } }
		public string ID { get { return _itemId; } }

		/// <summary>The balance kept by StoreInventory for this item id.</summary>
		public int GetBalance()
		{
			return StoreInventory.GetItemBalance(_itemId);
		}
	}

	public abstract class PurchasableVirtualItem : VirtualItem
	{
		public PurchaseType PurchaseType;

		protected PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId)
		{
			PurchaseType = purchaseType;
		}
	}

	public abstract class VirtualGood : PurchasableVirtualItem
	{
		protected VirtualGood(string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType) { }
	}

	/// <summary>Owned once: its balance stays at most 1.</summary>
	public class LifetimeVG : VirtualGood
	{
		public LifetimeVG(string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType) { }
	}

	public class EquippableVG : LifetimeVG
	{
		public EquippableVG(string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType) { }
	}

	public class UpgradeVG : LifetimeVG
	{
		public UpgradeVG(string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType) { }
	}

	public class SingleUseVG : VirtualGood
	{
		public SingleUseVG(string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType) { }
	}

	public class VirtualCurrency : VirtualItem
	{
		public VirtualCurrency(string name, string description, string itemId)
			: base(name, description, itemId) { }
	}

	/// <summary>Buying or giving one pack gives CurrencyAmount of the currency CurrencyItemId.</summary>
	public class VirtualCurrencyPack : PurchasableVirtualItem
	{
		public int CurrencyAmount;
		public string CurrencyItemId;

		public VirtualCurrencyPack(string name, string description, string itemId, int currencyAmount, string currencyItemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType)
		{
			CurrencyAmount = currencyAmount;
			CurrencyItemId = currencyItemId;
		}
	}

	public class VirtualCategory
	{
		public string Name;
		public List<string> GoodItemIds;

		public VirtualCategory(string name, List<string> goodItemIds)
		{
			Name = name;
			GoodItemIds = goodItemIds ?? new List<string>();
		}
	}

	public abstract class PurchaseType
	{
		/// <summary>Market price, or the amount of virtual currency.</summary>
		public abstract double GetPrice();
	}

	/// <summary>Paid through the platform's billing (which the stand-in store does not have).</summary>
	public class PurchaseWithMarket : PurchaseType
	{
		public MarketItem MarketItem;

		public PurchaseWithMarket(string productId, double price)
		{
			MarketItem = new MarketItem(productId, price);
		}

		public override double GetPrice()
		{
			return MarketItem.Price;
		}
	}

	/// <summary>Paid with Amount of the virtual item TargetItemId (a currency).</summary>
	public class PurchaseWithVirtualItem : PurchaseType
	{
		public string TargetItemId;
		public int Amount;

		public PurchaseWithVirtualItem(string targetItemId, int amount)
		{
			TargetItemId = targetItemId;
			Amount = amount;
		}

		public override double GetPrice()
		{
			return Amount;
		}
	}

	public class MarketItem
	{
		public string ProductId;
		public double Price;
		/// <summary>Filled by the market's price refresh; no market answers here, so it stays empty ("offline" in the UI).</summary>
		public string MarketPriceAndCurrency = string.Empty;

		public MarketItem(string productId, double price)
		{
			ProductId = productId;
			Price = price;
		}
	}
}
