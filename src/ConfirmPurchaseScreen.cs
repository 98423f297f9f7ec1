/*
 * Remembers the currency pack passed in, writes its amount and market price into the description,
 * and buys that same pack when the confirm action runs.
 */
using UnityEngine;
using Soomla.Store;
using UnityEngine.UI;

public class ConfirmPurchaseScreen : MonoBehaviour
{
    public Text PurchaseDescription;
    private VirtualCurrencyPack _currencyPackToBePurchased;

    public void DisplayConfirmPurchaseFor(VirtualCurrencyPack currencyPack)
    {
        _currencyPackToBePurchased = currencyPack;
        PurchaseDescription.text = string.Empty;

        PurchaseDescription.text = currencyPack.CurrencyAmount + " for ";
        var priceToS = currencyPack.PurchaseType as PurchaseWithMarket;
        // A market price of zero reads "Free!"; other prices show two decimals, e.g. 2 becomes
        // "2.00".
        PurchaseDescription.text += priceToS.MarketItem.Price == 0 ? "Free!" : priceToS.MarketItem.Price.ToString("0.00");

    }

    public void TryPurchase()
    {
        StoreInventory.BuyItem(_currencyPackToBePurchased.ID);
    }
}
