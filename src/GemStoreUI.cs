/*
 * Shows the gem balance, seeded from the first registered currency and refreshed on each balance
 * change event, and closes together with the confirmation popup.
 */
using UnityEngine;
using Soomla.Store;
using UnityEngine.UI;

public class GemStoreUI : MonoBehaviour {

    public Text GemBalanceText;
    public ConfirmPurchaseScreen ConfirmPurchasePopup; 
    
    void Start()
    {
        GemBalanceText.text = "Gem Balance: " + StoreInfo.Currencies[0].GetBalance();
        StoreEvents.OnCurrencyBalanceChanged += (virtualCurrency, balance, arg3) => { GemBalanceText.text = "Gem Balance: " + balance; };
    } 

    public void Close()
    {
        gameObject.SetActive(false);
        ConfirmPurchasePopup.gameObject.SetActive(false);

    }

    public void SwitchToItemStore()
    {
        Close();
        // Close runs first, so the popup is hidden before the item store appears.
        InstancedMonoBehaviour<StoreUIState>.Instance.ItemStoreUI.gameObject.SetActive(true);
    }
}
