using UnityEngine;

public class StartScreenHandler : MonoBehaviour {
	
	public static readonly string FIRST_LOAD_KEY = "isFirstLoad";
	public string ChapterSelectionScreen;
	public string LanguageScreen;
	
	public bool EditorAlwaysGoesToLanguage = true;
	// Use this for initialization
	void Start () {
	
		// A first start (no first-load flag yet) opens LanguageScreen, as does the editor when asked.
		Application.LoadLevel(P31Prefs.hasKey(FIRST_LOAD_KEY) && !(EditorAlwaysGoesToLanguage && Application.isEditor) ? ChapterSelectionScreen : LanguageScreen);
	}
}
