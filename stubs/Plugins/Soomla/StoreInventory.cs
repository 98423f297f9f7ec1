// Replacement for Soomla's StoreInventory: balances kept in PlayerPrefs ("soomla.balance.<itemId>"), virtual-currency purchases done for real, market purchases answered by SoomlaStore's stand-in billing.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soomla.Store
{
	public static class StoreInventory
	{
		const string TAG = "SOOMLA StoreInventory";
		const string BalanceKeyPrefix = "soomla.balance.";
		/// <summary>Error code raised through StoreEvents.OnUnexpectedStoreError when a virtual-currency purchase lacks funds (the game catches no exception).</summary>
		const int InsufficientFundsErrorCode = 1;

		static readonly Dictionary<string, VirtualItem> _plainItems = new Dictionary<string, VirtualItem>();

		public static int GetItemBalance(string itemId)
		{
			return PlayerPrefs.GetInt(BalanceKeyPrefix + itemId, 0);
		}

		public static void GiveItem(string itemId, int amount)
		{
			ChangeBalance(itemId, amount);
		}

		public static void TakeItem(string itemId, int amount)
		{
			ChangeBalance(itemId, -amount);
		}

		/// <summary>True when the currency balance covers a virtual-item price; market-priced items are always affordable; unknown items are not.</summary>
		public static bool CanAfford(string itemId)
		{
			PurchasableVirtualItem pvi = StoreInfo.GetItemByItemId(itemId) as PurchasableVirtualItem;
			if (pvi == null || pvi.PurchaseType == null)
				return false;
			PurchaseWithVirtualItem price = pvi.PurchaseType as PurchaseWithVirtualItem;
			return price == null || GetItemBalance(price.TargetItemId) >= price.Amount;
		}

		public static void BuyItem(string itemId)
		{
			BuyItem(itemId, string.Empty);
		}

		public static void BuyItem(string itemId, string payload)
		{
			PurchasableVirtualItem pvi = StoreInfo.GetItemByItemId(itemId) as PurchasableVirtualItem;
			if (pvi == null || pvi.PurchaseType == null)
			{
				SoomlaUtils.LogError(TAG, "Couldn't find a purchasable item with itemId: " + itemId);
				return;
			}
			if (pvi is LifetimeVG && GetItemBalance(itemId) >= 1)
			{
				SoomlaUtils.LogDebug(TAG, "Lifetime good already owned: " + itemId);
				return;
			}
			if (pvi.PurchaseType is PurchaseWithMarket)
			{
				SoomlaStore.BuyWithMarket(pvi, payload);
				return;
			}
			PurchaseWithVirtualItem price = (PurchaseWithVirtualItem)pvi.PurchaseType;
			StoreEvents.ItemPurchaseStarted(pvi);
			int funds = GetItemBalance(price.TargetItemId);
			if (funds < price.Amount)
			{
				SoomlaUtils.LogError(TAG, "Insufficient funds for " + itemId + ": needs " + price.Amount + " " + price.TargetItemId + ", has " + funds);
				StoreEvents.UnexpectedStoreError(InsufficientFundsErrorCode);
				return;
			}
			TakeItem(price.TargetItemId, price.Amount);
			GiveItem(itemId, 1);
			StoreEvents.ItemPurchased(pvi, payload);
		}

		/// <summary>Changes a stored balance (never below 0, a LifetimeVG at most 1) and raises the balance event; a currency pack changes its currency.</summary>
		static void ChangeBalance(string itemId, int delta)
		{
			VirtualItem item = StoreInfo.GetItemByItemId(itemId) ?? PlainItem(itemId);
			VirtualCurrencyPack pack = item as VirtualCurrencyPack;
			if (pack != null)
			{
				ChangeBalance(pack.CurrencyItemId, delta * pack.CurrencyAmount);
				return;
			}
			int old = GetItemBalance(itemId);
			int balance = Math.Max(0, old + delta);
			if (item is LifetimeVG)
				balance = Math.Min(balance, 1);
			PlayerPrefs.SetInt(BalanceKeyPrefix + itemId, balance);
			PlayerPrefs.Save();

			VirtualCurrency currency = item as VirtualCurrency;
			if (currency != null)
				StoreEvents.CurrencyBalanceChanged(currency, balance, balance - old);
			else if (item is VirtualGood)
				StoreEvents.GoodBalanceChanged((VirtualGood)item, balance, balance - old);
		}

		/// <summary>A plain good standing for an id the catalogue does not hold (or before Initialize).</summary>
		static VirtualItem PlainItem(string itemId)
		{
			VirtualItem item;
			if (!_plainItems.TryGetValue(itemId, out item))
				_plainItems[itemId] = item = new SingleUseVG(itemId, string.Empty, itemId, null);
			return item;
		}
	}
}
