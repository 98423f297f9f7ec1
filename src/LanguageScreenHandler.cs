/*
 * Builds one button per configured localization language. When a language is chosen, it stores the
 * first-load flag, selects the language and loads the first chapter scene.
 */
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using UnityEngine;

public class LanguageScreenHandler : InstancedMonoBehaviour<LanguageScreenHandler>
{
    public GameObject LanguageButtonPrefab;
    public GameObject LanguageButtonParent;

    public GameObject LoadingLabel;

    // Use this for initialization
    void Start ()
    {
        this.GenerateLanguageButtons();
    }
	
    public void GenerateLanguageButtons()
    {
        for(int i = 0; i < LocalizationData.LocalizationLanguages.Languages.Count; i++ )
        {
            LocalizationLanguageData.LocalizationLanguage language = LocalizationData.LocalizationLanguages.Languages[i];
            // Each button is parented under LanguageButtonParent, scaled by 1.25 and first placed
            // 115 units apart by index, before UIGrid.Reposition lays the buttons out.
            GameObject buttonGO = (GameObject)GameObject.Instantiate(LanguageButtonPrefab, Vector3.zero, Quaternion.identity);
            buttonGO.transform.parent = this.LanguageButtonParent.transform;
            buttonGO.transform.localScale = Vector3.one * 1.25f;
            buttonGO.transform.localPosition = new Vector3(0, 115 * i, 0);
            
            ChapterSelectionLanguageButton button = buttonGO.GetComponent<ChapterSelectionLanguageButton>();
            // Clicks are sent to the parent's parent object rather than to the grid itself.
            button.ClickHandlerActivate.target = this.LanguageButtonParent.transform.parent.gameObject;
            button.Label.text = language.LanguageName;
            button.LanguageID = language.ID;
        }

        this.LanguageButtonParent.GetComponent<UIGrid>().Reposition();
    }

    public void SetLanguage(string id)
    {
        P31Prefs.setBool(StartScreenHandler.FIRST_LOAD_KEY, true);
        // The language is selected and the loading label is shown before the scene load starts.
        GameObject.FindObjectOfType<LocalizationData>().SelectLanguage(id);
        LoadingLabel.SetActive(true);
        Application.LoadLevel("Chapter1Part1_organized");
    }
}
