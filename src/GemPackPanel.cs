/*
 * Binds one panel to the currency pack whose ID matches CurrencyPackStoreID, shows its amount and
 * price, and routes its child button to the shared confirmation popup. Start must find the pack
 * before the popup or purchase methods run, since both read the cached pack.
 */
using UnityEngine;
using Soomla.Store;
using UnityEngine.UI;


public class GemPackPanel : MonoBehaviour
{
    public ConfirmPurchaseScreen ConfirmPurchasePopup;
    public string CurrencyPackStoreID;
    public Text PriceText;
    public Text PackName;

    private Button _purchaseButton;
    private VirtualCurrencyPack _currencyPack;

    private void Start()
    {
        var pack = StoreInfo.CurrencyPacks.Find(x => x.ID == CurrencyPackStoreID);
        if (pack == null)
        {
            Debug.LogError("No currency pack found with the ID:" + CurrencyPackStoreID);
            // Without a matching pack, the labels and button listener are left unset and the panel
            // stays inert.
            return;
        }
        else
        {
            _currencyPack = pack;
        }

        PackName.text = pack.CurrencyAmount + " Gem Pack";

        var price = pack.PurchaseType as PurchaseWithMarket;

        PriceText.text = price.MarketItem.Price == 0 ? "Free!" : price.MarketItem.Price.ToString("0.00");

        // Takes the first Button found on this object or its children.
        _purchaseButton = GetComponentInChildren<Button>();
        _purchaseButton.onClick.AddListener(() =>
                                                {
                                                    OpenConfirmPurchasePopup();
                                                });
    }

    public void OpenConfirmPurchasePopup()
    {
        ConfirmPurchasePopup.DisplayConfirmPurchaseFor(_currencyPack);
        ConfirmPurchasePopup.gameObject.SetActive(true);
    }

    public void TryBuyPackage()
    {
        StoreInventory.BuyItem(_currencyPack.ItemId);
        ConfirmPurchasePopup.gameObject.SetActive(false);
    }
}
