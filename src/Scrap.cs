/*
 * Holds the single shared scrap total. Every assignment to scrapAmount also shows the counter
 * element if hidden and rewrites its label, so changes made anywhere appear at once.
 */
using UnityEngine;

public class Scrap : InstancedMonoBehaviour<Scrap>
{
    public GameObject ScrapAmountGUIElement;
    public UILabel ScrapLabel;

    private int _scrapAmount;
    public int scrapAmount
    {
        set
        {
            _scrapAmount = value;

            if (!ScrapAmountGUIElement.activeSelf)
            {
                ScrapAmountGUIElement.SetActive(true);
            }

            ScrapLabel.text = _scrapAmount.ToString();
        }
        get
        {
            return _scrapAmount;
        }
    }
}
