// Replacement for Soomla's SoomlaStore: initialization from the game's IStoreAssets and a plain stand-in for the platform billing (not the service: market purchases are answered unpaid).
using UnityEngine;

namespace Soomla.Store
{
	public static class SoomlaStore
	{
		const string TAG = "SOOMLA SoomlaStore";
		const string RestoredKey = "soomla.store.transactionsRestored";

		public static bool Initialized { get; private set; }

		public static bool Initialize(IStoreAssets storeAssets)
		{
			StoreInfo.SetStoreAssets(storeAssets);
			Initialized = true;
			SoomlaUtils.LogDebug(TAG, "initialized");
			StoreEvents.SoomlaStoreInitialized();
			return true;
		}

		public static bool TransactionsAlreadyRestored()
		{
			return PlayerPrefs.GetInt(RestoredKey, 0) == 1;
		}

		/// <summary>No market holds purchases here: the restore finishes at once, successfully, with nothing restored.</summary>
		public static void RestoreTransactions()
		{
			if (!Initialized)
			{
				SoomlaUtils.LogError(TAG, "RestoreTransactions before Initialize");
				return;
			}
			StoreEvents.RestoreTransactionsStarted();
			PlayerPrefs.SetInt(RestoredKey, 1);
			PlayerPrefs.Save();
			StoreEvents.RestoreTransactionsFinished(true);
		}

		/// <summary>Restores transactions and reports the catalogue's market items (their prices stay unfetched).</summary>
		public static void RefreshInventory()
		{
			if (!Initialized)
			{
				SoomlaUtils.LogError(TAG, "RefreshInventory before Initialize");
				return;
			}
			RestoreTransactions();
			StoreEvents.MarketItemsRefreshFinished(StoreInfo.MarketItems());
		}

		/// <summary>The stand-in billing: every market purchase is cancelled (unpaid).</summary>
		internal static void BuyWithMarket(PurchasableVirtualItem pvi, string payload)
		{
			StoreEvents.MarketPurchaseStarted(pvi);
			Debug.Log("[billing] no billing here: market purchase of " + pvi.ItemId + " cancelled");
			StoreEvents.MarketPurchaseCancelled(pvi);
		}
	}
}
