/*
 * Holds a set of store event handlers that a caller builds once to hook into Soomla's static
 * StoreEvents. The constructor adds every handler to its matching event, and nothing in the class
 * removes them. Only the unexpected-error handler does any work: it writes the error code to the
 * log. The others are empty bodies ready to receive their event arguments.
 */
using UnityEngine;
using Soomla;
using Soomla.Store;
using System.Collections.Generic;

public class LAStoreEventHandler {

	/// <summary>
	/// Each instance adds its own copies of the handlers. Building two instances makes every event
	/// call both of them. Because the events are static, the subscriptions outlive any local
	/// reference to the handler object.
	/// </summary>
	public LAStoreEventHandler() {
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
	}

	/**
	 * Example unexpected store error handling. 
	 * int param {errorCode} will provide info on the error that occurred.
	 */ 	
	public void onUnexpectedStoreError(int errorCode) {
		// Logs the numeric code together with a fixed tag, so the code can be found later in the
		// log output.
		SoomlaUtils.LogError("ExampleEventHandler", ("error with code: " + errorCode));
	}

	/** triggers */		

	public void onMarketPurchase(PurchasableVirtualItem pvi, string payload, Dictionary<string, string> extra) {
	}

	/// <summary>
	/// The handlers from here down are kept to match each event's delegate signature. A new
	/// reaction goes into the body of the matching method, and the constructor needs no change.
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
	}


	public void onIabServiceStarted() {
	}
	public void onIabServiceStopped() {
	}
}
