/*
 * Shows a market item's price on a button, starts its purchase, and hides the button once the
 * player owns the item. The price is set in Start, and again when the store finishes initializing
 * or a restore ends; an empty price string becomes offline. Ownership is checked in Start, every
 * frame in Update, on balance changes for this item and after a restore. The store event handlers
 * added in Start are removed in OnDestroy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Soomla.Store;
using Soomla;

public class IAPButton : MonoBehaviour {

    //Added this to easily initialize the prices
    [SerializeField] Text _normalText;
    [SerializeField] string _purchaseID;

    PurchasableVirtualItem pvi;
    PurchaseWithMarket pwm;

    void Start()
    {
        // These handlers are removed in OnDestroy.
        StoreEvents.OnSoomlaStoreInitialized += UpdatePriceText;
        StoreEvents.OnRestoreTransactionsFinished += onRestoreTransactionsFinished;
        StoreEvents.OnGoodBalanceChanged += onGoodBalanceChanged;

        pvi = StoreInfo.GetItemByItemId(_purchaseID) as PurchasableVirtualItem; 
        pwm = pvi.PurchaseType as PurchaseWithMarket;

        //If the item is a non-consumable, we can hide the button instead.
        if(SoomlaStore.Initialized)
        {
            // Deactivating the object here does not end Start, so the price text below is still
            // set.
            if(StoreInventory.GetItemBalance(_purchaseID) > 0)
            {
                this.gameObject.SetActive(false);
            }

            _normalText.text = pwm.MarketItem.MarketPriceAndCurrency;

            if(_normalText.text == string.Empty)
            {
                _normalText.text = "offline";
            }
        }
        else
        {
            _normalText.text = "offline";
        }
    }

    void OnDestroy()
    {
        StoreEvents.OnSoomlaStoreInitialized -= UpdatePriceText;
        StoreEvents.OnRestoreTransactionsFinished -= onRestoreTransactionsFinished;
        StoreEvents.OnGoodBalanceChanged -= onGoodBalanceChanged;
    }

    void Update()
    {
        // Polling every frame hides the button however the item was obtained, but only while the
        // store is initialized.
        if(SoomlaStore.Initialized && StoreInventory.GetItemBalance(_purchaseID) > 0)
        {
            this.gameObject.SetActive(false);
        }
    }

    public void UpdatePriceText()
    {
        Debug.Log ("===== SOMETHING MARKET FINISHED =====");
        pvi = StoreInfo.GetItemByItemId(_purchaseID) as PurchasableVirtualItem; 
        pwm = pvi.PurchaseType as PurchaseWithMarket;

        _normalText.text = pwm.MarketItem.MarketPriceAndCurrency;

        if(_normalText.text == string.Empty)
        {
            _normalText.text = "offline";
        }
    }

    public void onGoodBalanceChanged(VirtualGood good, int balance, int amountAdded)
    {
        // Events for other items are ignored. Either a positive amount added or a positive new
        // balance hides the button.
        if(good.ItemId == _purchaseID)
        {
            if(amountAdded > 0)
            {
                this.gameObject.SetActive(false);
            }
            if(balance > 0)
            {
                this.gameObject.SetActive(false);
            }
        }
    }

    public void onRestoreTransactionsFinished(bool success)
    {
        UpdatePriceText();
        if(StoreInfo.GetItemByItemId(_purchaseID).GetBalance() > 0)
        {
            this.gameObject.SetActive(false);
        }
    }

	public void BuyItem () {
        // This only starts the purchase. The button hides later, when a balance event or the
        // per-frame check sees the item owned.
        StoreInventory.BuyItem (_purchaseID);

	}

    IEnumerator UpdateButtonText()
    {
        float counter = 0;

        //Just show the price after 10 seconds simply take the item's price in the item prop.
        while (!SoomlaStore.Initialized && counter < 10.0f)
        {
            counter += Time.deltaTime;
            yield return null;
        }

        if(StoreInventory.GetItemBalance(_purchaseID) > 0)
        {
            this.gameObject.SetActive(false);
        }

        if(counter > 10f)
            _normalText.text = LightsApprenticeStoreAssets.UNLOCK_CHAPTER2.PurchaseType.GetPrice() + " usd";
        else if((LightsApprenticeStoreAssets.UNLOCK_CHAPTER2.PurchaseType as PurchaseWithMarket).MarketItem.MarketPriceAndCurrency == null)
            _normalText.text = LightsApprenticeStoreAssets.UNLOCK_CHAPTER2.PurchaseType.GetPrice() + " usd";
        else
            _normalText.text = (LightsApprenticeStoreAssets.UNLOCK_CHAPTER2.PurchaseType as PurchaseWithMarket).MarketItem.MarketPriceAndCurrency;
    }
}
