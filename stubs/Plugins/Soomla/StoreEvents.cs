// Replacement for Soomla's StoreEvents: static events with the signatures the game's handlers have, raised by the replacement store.
using System;
using System.Collections.Generic;

namespace Soomla.Store
{
	/// <summary>
	/// Static events; the internal methods below raise them and do nothing when no handler is
	/// subscribed.
	/// </summary>
	public static class StoreEvents
	{
		/// <summary>
		/// OnBillingNotSupported, OnBillingSupported, the IAB service events, the equip and upgrade
		/// events, OnMarketPurchase and OnMarketRefund have no raise method in this stub, so their
		/// handlers never run. In Soomla, the native store raises them.
		/// </summary>
		public static event Action OnBillingNotSupported;
		public static event Action OnBillingSupported;
		public static event Action OnIabServiceStarted;
		public static event Action OnIabServiceStopped;
		public static event Action OnSoomlaStoreInitialized;
		public static event Action<int> OnUnexpectedStoreError;
		public static event Action<VirtualCurrency, int, int> OnCurrencyBalanceChanged;
		public static event Action<VirtualGood, int, int> OnGoodBalanceChanged;
		public static event Action<EquippableVG> OnGoodEquipped;
		public static event Action<EquippableVG> OnGoodUnEquipped;
		public static event Action<VirtualGood, UpgradeVG> OnGoodUpgrade;
		public static event Action<PurchasableVirtualItem> OnItemPurchaseStarted;
		public static event Action<PurchasableVirtualItem, string> OnItemPurchased;
		public static event Action<PurchasableVirtualItem> OnMarketPurchaseStarted;
		public static event Action<PurchasableVirtualItem> OnMarketPurchaseCancelled;
		public static event Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase;
		public static event Action<PurchasableVirtualItem> OnMarketRefund;
		public static event Action<List<MarketItem>> OnMarketItemsRefreshFinished;
		public static event Action OnRestoreTransactionsStarted;
		public static event Action<bool> OnRestoreTransactionsFinished;

		internal static void SoomlaStoreInitialized() { OnSoomlaStoreInitialized?.Invoke(); }
		internal static void UnexpectedStoreError(int code) { OnUnexpectedStoreError?.Invoke(code); }
		internal static void CurrencyBalanceChanged(VirtualCurrency c, int balance, int added) { OnCurrencyBalanceChanged?.Invoke(c, balance, added); }
		internal static void GoodBalanceChanged(VirtualGood g, int balance, int added) { OnGoodBalanceChanged?.Invoke(g, balance, added); }
		internal static void ItemPurchaseStarted(PurchasableVirtualItem pvi) { OnItemPurchaseStarted?.Invoke(pvi); }
		internal static void ItemPurchased(PurchasableVirtualItem pvi, string payload) { OnItemPurchased?.Invoke(pvi, payload); }
		internal static void MarketPurchaseStarted(PurchasableVirtualItem pvi) { OnMarketPurchaseStarted?.Invoke(pvi); }
		internal static void MarketPurchaseCancelled(PurchasableVirtualItem pvi) { OnMarketPurchaseCancelled?.Invoke(pvi); }
		internal static void MarketItemsRefreshFinished(List<MarketItem> items) { OnMarketItemsRefreshFinished?.Invoke(items); }
		internal static void RestoreTransactionsStarted() { OnRestoreTransactionsStarted?.Invoke(); }
		internal static void RestoreTransactionsFinished(bool success) { OnRestoreTransactionsFinished?.Invoke(success); }
	}
}
