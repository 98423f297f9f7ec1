/*
 * Wipes the save while keeping the unlock mask, season-pass flag and language, then reloads the
 * current scene. It does the same reset as ChapterSelectionMenuHandler.ClearSaveAndStartChapter1.
 * It also unlocks chapter one through the handler and, in release builds, sets the first-load flag
 * so the news panel shows again.
 */
using UnityEngine;

public class ClearSaveButton : MonoBehaviour
{
	public GameObject ClearedSaveObject = null;
	
	public void Clear() 
	{
		ChapterSelectionMenuHandler.Chapters unlockedChapters = (ChapterSelectionMenuHandler.Chapters)P31Prefs.getInt("UnlockedChapters");
		bool hasPurchasedSeasonPass = P31Prefs.getBool("HasPurchasedSeasonPass");
		int useLanguage = P31Prefs.getInt("UseLanguage", 0);

		Debug.Log("Clearing save");
		P31Prefs.removeAll();
		
		StoreUIState.Instance.ItemStoreUI.ClearStoreSaveData();

		PlayerPrefs.SetInt("Ch4_AdvMode_day_only4build_do_not_edit_clear_save", 0);
		PlayerPrefs.SetInt("Ch4_AdvMode_night", 0);
		PlayerPrefs.SetInt("EquipmentTutorialShown", 0);

		PlayerPrefs.DeleteKey("ComicWaypointSaveChapter1part2_2");
		PlayerPrefs.DeleteKey("ComicWaypointSaveChapter4scene5");
	
		PlayerPrefs.Save();
		
		// UnlockChapter saves the handler's in-memory mask; the branch below writes
		// "UnlockedChapters" over it again.
		ChapterSelectionMenuHandler.Instance.UnlockChapter(ChapterSelectionMenuHandler.Chapters.ONE);
		
		if(Debug.isDebugBuild)
		{
			P31Prefs.setInt("UnlockedChapters", 1);
			P31Prefs.synchronize();
		}
		else
		{
			P31Prefs.setInt("UnlockedChapters", (int)unlockedChapters);
			P31Prefs.setBool("HasPurchasedSeasonPass", hasPurchasedSeasonPass);
			P31Prefs.setBool(StartScreenHandler.FIRST_LOAD_KEY, true);
			P31Prefs.synchronize();
		}
		
		// The language is written back in both builds, after the last synchronize call.
		P31Prefs.setInt("UseLanguage", useLanguage);
		
		Application.LoadLevel(Application.loadedLevel);
	}
}
