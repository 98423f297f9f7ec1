/*
 * On start, sets the label to the inspector string for the current language code; any code other
 * than the five listed yields an empty string.
 */
using UnityEngine;

public class LocalizedComicLabel : MonoBehaviour
{
	public UILabel Label;
	public string English;
	public string French;
	public string Spanish;
	public string Italian;
	public string German;

	void Start()
	{
		Label.text = this.GetText();
	}

	private string GetText()
	{
		switch(LocalizationData.SafeGetLanguage)
		{
			case "ENG":
				return English;
			case "FR":
				return French;
			case "SPA":
				return Spanish;
			case "ITA":
				return Italian;
			case "GER":
				return German;
			default:
				return string.Empty;
		}
	}
}
