using UnityEngine;

public class StartScreenHandler : MonoBehaviour {
	
	public static readonly string FIRST_LOAD_KEY = "isFirstLoad";
	public string ChapterSelectionScreen;
	public string LanguageScreen;
	
	public bool EditorAlwaysGoesToLanguage = true;
	// Use this for initialization
	void Start () {
	
		// Always opens ChapterSelectionScreen; LanguageScreen and the editor flag are not read
		// here.
		Application.LoadLevel(ChapterSelectionScreen);
	}
}
