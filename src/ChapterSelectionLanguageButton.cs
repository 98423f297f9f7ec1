/*
 * A click sends LanguageID to the language screen handler when it exists, otherwise to the
 * chapter-selection handler. A disabled component ignores clicks.
 */
using UnityEngine;

public class ChapterSelectionLanguageButton : MonoBehaviour 
{
	public string LanguageID;

	public UILabel Label;

	public UIButtonActivate ClickHandlerActivate;

	void OnClick() {
		if(enabled && LanguageScreenHandler.Instance != null) {
			LanguageScreenHandler.Instance.SetLanguage(LanguageID);
		} else if(enabled && ChapterSelectionMenuHandler.Instance != null) {
			ChapterSelectionMenuHandler.Instance.SelectLanguage(LanguageID);
		}
	}
}
