/*
 * Copies the shared scrap total into its own label whenever scrapAmountChanged is called.
 */
using UnityEngine;

public class ScrapUI : MonoBehaviour
{
	public void scrapAmountChanged()
	{
		label.text = Scrap.Instance.scrapAmount.ToString();
	}

	public UILabel label;
}
