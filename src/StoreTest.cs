/*
 * A Unity component that, when it starts, subscribes to the Soomla store events and then
 * initializes the store. The store is set up from a newly built asset definition. Start and
 * OnDestroy add and remove the same handler set as pairs, so the handlers are attached only while
 * the component exists. Once the store reports that it has initialized, the component logs the
 * balance of the first currency. The other handlers are empty.
 */
using UnityEngine;
using System.Collections.Generic;
using Soomla;
using Soomla.Store;

public class StoreTest : MonoBehaviour
{
	/// <summary>
	/// Unity calls this once, before the component's first frame update.
	/// </summary>
	void Start()
	{	
		StoreEvents.OnMarketPurchase += onMarketPurchase;
		StoreEvents.OnMarketRefund += onMarketRefund;
		StoreEvents.OnItemPurchased += onItemPurchased;
		
		StoreEvents.OnGoodEquipped += onGoodEquipped;
		StoreEvents.OnGoodUnEquipped += onGoodUnequipped;
		StoreEvents.OnGoodUpgrade += onGoodUpgrade;
		
		StoreEvents.OnBillingSupported += onBillingSupported;
		StoreEvents.OnBillingNotSupported += onBillingNotSupported;
		
		StoreEvents.OnMarketPurchaseStarted += onMarketPurchaseStarted;
		StoreEvents.OnItemPurchaseStarted += onItemPurchaseStarted;
		
		StoreEvents.OnCurrencyBalanceChanged += onCurrencyBalanceChanged;
		StoreEvents.OnGoodBalanceChanged += onGoodBalanceChanged;
		
		StoreEvents.OnMarketPurchaseCancelled += onMarketPurchaseCancelled;
		
		StoreEvents.OnRestoreTransactionsStarted += onRestoreTransactionsStarted;
		StoreEvents.OnRestoreTransactionsFinished += onRestoreTransactionsFinished;
		
		StoreEvents.OnSoomlaStoreInitialized += onSoomlaStoreInitialized;
		StoreEvents.OnUnexpectedStoreError += onUnexpectedStoreError;
		
		StoreEvents.OnIabServiceStarted += onIabServiceStarted;
		StoreEvents.OnIabServiceStopped += onIabServiceStopped;
		
		// Initialization comes after every subscription. An event raised while Initialize runs,
		// such as the store-initialized notice, therefore already finds onSoomlaStoreInitialized
		// attached.
		SoomlaStore.Initialize (new LightsApprenticeStoreAssets ());
	}
	
	/**
	 * Example unexpected store error handling. 
	 * int param {errorCode} will provide info on the error that occurred.
	 */ 	
	public void onUnexpectedStoreError(int errorCode) {
		// Logs the store's error code under a fixed tag so that store failures show up in the log.
		SoomlaUtils.LogError("ExampleEventHandler", ("error with code: " + errorCode));
	}

	/** triggers */		

	public void onMarketPurchase(PurchasableVirtualItem pvi, string payload, Dictionary<string, string> extra) {
	}

	/// <summary>
	/// The empty methods from here on only satisfy the event delegate signatures. Any handler that
	/// gets a body is already attached and detached by Start and OnDestroy.
	/// </summary>
	public void onMarketRefund(PurchasableVirtualItem pvi) {
	}
	public void onItemPurchased(PurchasableVirtualItem pvi, string payload) {
	}


	public void onGoodEquipped(EquippableVG good) {
	}
	public void onGoodUnequipped(EquippableVG good) {
	}
	public void onGoodUpgrade(VirtualGood good, UpgradeVG currentUpgrade) {
	}


	public void onBillingSupported() {
	}
	public void onBillingNotSupported() {
	}


	public void onMarketPurchaseStarted(PurchasableVirtualItem pvi) {
	}
	public void onItemPurchaseStarted(PurchasableVirtualItem pvi) {
	}


	public void onMarketPurchaseCancelled(PurchasableVirtualItem pvi) {
	}


	public void onCurrencyBalanceChanged(VirtualCurrency virtualCurrency, int balance, int amountAdded) {
	}
	public void onGoodBalanceChanged(VirtualGood good, int balance, int amountAdded) {
	}


	public void onRestoreTransactionsStarted() {
	}
	public void onRestoreTransactionsFinished(bool success) {
	}


	public void onSoomlaStoreInitialized() {
		// When the store lists no currencies, indexing Currencies[0] would fail, so that case only
		// logs a message.
		if(StoreInfo.Currencies.Count > 0) {
			// Reads the first currency's item id, then asks StoreInventory for its current
			// balance. The `as` cast gives null if the first entry is not a VirtualCurrency.
			SoomlaUtils.LogDebug("SOOMLA ExampleEventHandler", ("Currency balance:" + StoreInventory.GetItemBalance((StoreInfo.Currencies[0] as VirtualCurrency).ItemId)));
		} else {
			SoomlaUtils.LogDebug("SoomlaStore", "Soomla Store has not currencies!");
		}
	}


	public void onIabServiceStarted() {
	}
	public void onIabServiceStopped() {
	}
	
	/// <summary>
	/// Removes every handler that Start added. StoreEvents is static, so a handler left attached
	/// would keep being called on a destroyed component. A handler added in Start needs its
	/// matching removal here.
	/// </summary>
	private void OnDestroy() {
		StoreEvents.OnMarketPurchase -= onMarketPurchase;
		StoreEvents.OnMarketRefund -= onMarketRefund;
		StoreEvents.OnItemPurchased -= onItemPurchased;
		
		StoreEvents.OnGoodEquipped -= onGoodEquipped;
		StoreEvents.OnGoodUnEquipped -= onGoodUnequipped;
		StoreEvents.OnGoodUpgrade -= onGoodUpgrade;
		
		StoreEvents.OnBillingSupported -= onBillingSupported;
		StoreEvents.OnBillingNotSupported -= onBillingNotSupported;
		
		StoreEvents.OnMarketPurchaseStarted -= onMarketPurchaseStarted;
		StoreEvents.OnItemPurchaseStarted -= onItemPurchaseStarted;
		
		StoreEvents.OnCurrencyBalanceChanged -= onCurrencyBalanceChanged;
		StoreEvents.OnGoodBalanceChanged -= onGoodBalanceChanged;
		
		StoreEvents.OnMarketPurchaseCancelled -= onMarketPurchaseCancelled;
		
		StoreEvents.OnRestoreTransactionsStarted -= onRestoreTransactionsStarted;
		StoreEvents.OnRestoreTransactionsFinished -= onRestoreTransactionsFinished;
		
		StoreEvents.OnSoomlaStoreInitialized -= onSoomlaStoreInitialized;
		StoreEvents.OnUnexpectedStoreError -= onUnexpectedStoreError;
		
		StoreEvents.OnIabServiceStarted -= onIabServiceStarted;
		StoreEvents.OnIabServiceStopped -= onIabServiceStopped;
	}
}
