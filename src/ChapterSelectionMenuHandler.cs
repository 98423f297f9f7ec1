/*
 * Runs the chapter-selection menu. Awake applies the saved language, loads the unlocked-chapter
 * bit mask from P31Prefs with chapter one always added, adds party members for completed chapters,
 * refreshes each ChapterBook, builds the language buttons and subscribes to Soomla store events.
 * Because Chapters is a flag enum, unlock state is a single int in prefs that UnlockChapter
 * updates and saves at once. GetScene turns a chapter's saved STAGE_ value into the next scene to
 * load. BuyChapter starts a purchase and HasBoughtChapter checks item balances.
 * ClearSaveAndStartChapter1 wipes the save but keeps a few chosen keys.
 */
using UnityEngine;
using System.Reflection;
using System;
using Soomla.Store;

public class ChapterSelectionMenuHandler : InstancedMonoBehaviour<ChapterSelectionMenuHandler>
{
	/// <summary>
	/// Pairs a chapter flag with a scene name. Being serializable lets Unity show it in the
	/// inspector.
	/// </summary>
	[System.Serializable]
	public class ChapterToSceneLink
	{
		public Chapters Chapter;
		public string SceneName;
	}

	/// <summary>
	/// Bit mask of unlocked chapters. Awake loads it from the "UnlockedChapters" pref and
	/// UnlockChapter changes and saves it.
	/// </summary>
	public Chapters UnlockedChapters;
	
	public UILabel LoadingLabel;
	public UILabel LanguageLabel;
	public UILabel VersionNumberLabel;
	public GameObject CompletedClear;
	public GameObject CompletedClearPre;
	public GameObject CompletedClearPost;
	public GameObject PreviousCompleteClear;
	public GameObject PreviousCompleteOkay;
	public GameObject FutureChaptersCompleted;

	public GameObject LanguageButtonPrefab;
	public GameObject LanguageButtonParent;

	public GameObject ChapterObject;
	public GameObject UIElements;
	public GameObject Loading;
	
	public bool AlwaysStartSelectedChapter = false;

	/// <summary>
	/// Each chapter owns one bit, so chapters combine by OR: ONE|THREE is 1|4 = 5. ALL sets every
	/// bit of a positive int, so it contains every chapter.
	/// </summary>
	[System.Flags]
	public enum Chapters
	{
		NONE = 0,
		ONE = 1 << 0,
		TWO = 1 << 1,
		THREE = 1 << 2,
		FOUR = 1 << 3,
		ALL = 0x7fffffff
	}

	#region Constants
	/// <summary>
	/// Static, so all instances share it. The billing-not-supported and inventory-query failure
	/// handlers set it to false.
	/// </summary>
	public static bool CanPurchase = false;
	#endregion
	
	/// <summary>
	/// The version label is filled one second later through LAHelpers.ExecuteIn, using the
	/// executing assembly's version.
	/// </summary>
	void Start()
	{

		foreach(PlayerCharacter c in PlayerTeam.Instance.GetAllCharacters())
			c.LoadLevelData();

		if(VersionNumberLabel != null)
		{
			LAHelpers.ExecuteIn(1.0f, () => {
				VersionNumberLabel.text = "Ver. " + Assembly.GetExecutingAssembly().GetName().Version.ToString();
			});
		}
	}
	
	/// <summary>
	/// Language comes first, then Initialize. The unlock mask is read before chapter one is added,
	/// so chapter one is unlocked and written back whatever the stored mask holds.
	/// </summary>
	void Awake()
	{
		SelectLanguage(LocalizationData.CurrentLanguageData.ID);
		
		Initialize();
		
		if(Loading != null)
		{
			Loading.SetActive(false);
		}

		UnlockedChapters = (Chapters)P31Prefs.getInt("UnlockedChapters");
		UnlockChapter(Chapters.ONE);
		
		// Finishing chapter three puts Mya in the party, and finishing chapter four puts Ixvanix in
		// the party. The completion mask is read fresh from prefs each time.
		if(LAHelpers.Contains<Chapters>( (Chapters)P31Prefs.getInt("CompletedChapter"), Chapters.THREE))
		{
			PlayerTeam.Instance.Mya.IsNotInParty = false;
		}
		
		if(LAHelpers.Contains<Chapters>( (Chapters)P31Prefs.getInt("CompletedChapter"), Chapters.FOUR))
		{
			PlayerTeam.Instance.Ixvanix.IsNotInParty = false;
		}
		
		// Each ChapterBook in the scene refreshes after the unlock mask and party changes above
		// are done.
		ChapterBook[] books = FindObjectsOfType<ChapterBook>();
		foreach(ChapterBook b in books)
		{
			b.UpdateInitialState();
		}

		if(LanguageButtonPrefab != null && LanguageButtonParent != null)
		{
			GenerateLanguageButtons();
		}

		// Handlers are registered on Soomla's static StoreEvents.
		StoreEvents.OnSoomlaStoreInitialized += onSoomlaStoreInitialized;
		StoreEvents.OnUnexpectedStoreError += onUnexpectedStoreError;
		StoreEvents.OnMarketItemsRefreshFinished += OnMarketItemsRefreshed;
		StoreEvents.OnItemPurchased +=OnItemPurchased;
	}

	void OnGUI()
	{
	}

	/**Called when store is initialized */
	public void onSoomlaStoreInitialized()
	{
	}
	
	public void onUnexpectedStoreError(int errorCode)
	{
		Soomla.SoomlaUtils.LogError("SoomlaStoreEventHandler", "error with code: " + errorCode);
	}
	
	public void OnMarketItemsRefreshed (System.Collections.Generic.List<MarketItem> items )
	{
	}
	
	public void OnItemPurchased (PurchasableVirtualItem item, string code)
	{
		Debug.Log("SOOMLA/PURCHASE " + item.ID);
		if(item.ItemId == LightsApprenticeStoreAssets.UNLOCK_CHAPTER2.ItemId)
		{
		}
		
		if(item.ItemId == LightsApprenticeStoreAssets.UNLOCK_CHAPTER3.ItemId)
		{
		}
		
		if(item.ItemId == LightsApprenticeStoreAssets.UNLOCK_CHAPTER4.ItemId)
		{
		}
	}
	
	void billingSupportedEvent()
	{
		Debug.Log("billingSupportedEvent");
	}
	
	void billingNotSupportedEvent(string error)
	{
		Debug.Log("billingNotSupportedEvent: " + error);
		CanPurchase = false;
	}
	
	void queryInventoryFailedEvent(string error)
	{
		Debug.Log("queryInventoryFailedEvent: " + error);
		CanPurchase = false;
	}
	
	void purchaseFailedEvent(string error)
	{
		Debug.Log("purchaseFailedEvent: " + error);
	}
	
	void consumePurchaseFailedEvent(string error)
	{
		Debug.Log("consumePurchaseFailedEvent: " + error);
	}
	
	/// <summary>
	/// Rewritten every frame, so the label follows a language change made anywhere.
	/// </summary>
	void Update()
	{
		if(LanguageLabel != null)
		{
			LanguageLabel.text = LocalizationData.CurrentLanguageData.LanguageName;
		}
	}

	/// <summary>
	/// Merges the flag into the mask with LAHelpers.AddFlagToEnum, then saves and synchronizes
	/// straight away. Passing ALL unlocks every chapter.
	/// </summary>
	public void UnlockChapter(Chapters chapter)
	{
		LAHelpers.AddFlagToEnum<Chapters>(ref UnlockedChapters, chapter);
		P31Prefs.setInt("UnlockedChapters", (int) UnlockedChapters);
		P31Prefs.synchronize();
	}

	/// <summary>
	/// Reads the chapter's STAGE_ value. 0 gives the chapter's first scene, and a value equal to a
	/// listed SaveID or Chapter4_Stage constant gives the scene paired with it. Example: chapter
	/// two with stage LevelScript_Chapter2_Scene1.SaveID returns "Chapter2_Scene2". Checks run in
	/// order and the first match wins. Chapter one uses the literal stages 0 to 3. Any unmatched
	/// stage, NONE, ALL or combined flags return string.Empty.
	/// </summary>
	public string GetScene(Chapters chapter)
	{
		switch(chapter)
		{
			case Chapters.ONE:
				int stageCH1 = GetStage(chapter);
				if(stageCH1 == 0) 			return "Chapter1Part1_organized";
				if(stageCH1 == 1)	return "Chapter1Part1_2";
				if(stageCH1 == 2)	return "Chapter1Part2";
				if(stageCH1 == 3)		return "Chapter1Part2_2";
				break;
			case Chapters.TWO:
				int stageCH2 = GetStage(chapter);
				if(stageCH2 == 0)				return "Chapter2_Scene1";
				if(stageCH2 == LevelScript_Chapter2_Scene1.SaveID)		return "Chapter2_Scene2";
				if(stageCH2 == LevelScript_Chapter2_Scene2.SaveID)		return "Chapter2_Scene2-1_AdvMode";
				if(stageCH2 == LevelScript_Chapter2_AdventureMode.SaveID)return "Chapter2_Scene3-1";
				if(stageCH2 == LevelScript_Chapter2_Scene3_1.SaveID)	return "Chapter2_Scene4";
				if(stageCH2 == LevelScript_Chapter2_Scene4.SaveID)		return "Chapter2_Scene5";
				if(stageCH2 == LevelScript_Chapter2_Scene5.SaveID)		return "Chapter2_Scene6";
				break;
			case Chapters.THREE:						
				int stageCH3 = GetStage(chapter);
				if(stageCH3 == 0)				return "Chapter3_Scene_1";
				if(stageCH3 == LevelScript_Chapter3_Scene1.SaveID)		return "Chapter3_Scene_2";
				if(stageCH3 == LevelScript_Chapter3_Scene2.SaveID)		return "Chapter3_Scene_3_AdvMode";
				if(stageCH3 == LevelScript_Chapter3_AdventureMode.SaveID) return "Chapter3_Scene_4";
				break;
			case Chapters.FOUR:						
				int stageCH4 = GetStage(chapter);
				if(stageCH4 == 0)			return "Chapter4_Scene_1_0";
				if(stageCH4 == LevelScript_Template2.Chapter4_Stage1)	return "Chapter4_Scene_1_1";
				if(stageCH4 == LevelScript_Template2.Chapter4_Stage2)	return "Chapter4_Scene_1_2";
				if(stageCH4 == LevelScript_Template2.Chapter4_Stage3)	return "ChapterX_Scene_1_3";
				if(stageCH4 == LevelScript_Chapter4_AdventureMode_Night.SaveID)	return "Ch4_AdvMode_night";
				if(stageCH4 == LevelScript_Template2.Chapter4_Stage6)	return "ChapterX_Scene_1_4";
				if(stageCH4 == LevelScript_Chapter4_AdventureMode_Day.SaveID)	return "Ch4_AdvMode_day_only4build_do_not_edit";
				if(stageCH4 == LevelScript_Template2.Chapter4_Stage8)	return "ChapterX_Scene_1_5";
				if(stageCH4 == LevelScript_Template2.Chapter4_Stage9)	return "ChapterX_Scene_1_6";
				break;
			default:
			break;
		}
		
		return string.Empty;
	}
	
	/// <summary>
	/// First scene of a single chapter, the same as GetScene at stage 0. NONE, ALL and combined
	/// flags give string.Empty.
	/// </summary>
	public string GetSceneStart(Chapters chapter)
	{
		switch(chapter)
		{
			case Chapters.ONE: return "Chapter1Part1_organized";
			case Chapters.TWO: return "Chapter2_Scene1";
			case Chapters.THREE: return "Chapter3_Scene_1";
			case Chapters.FOUR: return "Chapter4_Scene_1_0";
		}
		
		return string.Empty;
	}
	
	/// <summary>
	/// The key uses the enum name, e.g. "STAGE_TWO", and defaults to 0 when missing.
	/// ChapterSelectionShowCorrectInventory checks these same keys.
	/// </summary>
	private int GetStage(Chapters chapter)
	{
		return P31Prefs.getInt("STAGE_" + chapter.ToString(), 0);
	}

	public void TogglePushNotifications()
	{
	}

	public void RestorePurchases()
	{
		Debug.Log("Restore purchase button pressed");
		SoomlaStore.RefreshInventory();
	}
	
	/// <summary>
	/// These selectors need a LocalizationData in the scene for FindObjectOfType to return.
	/// </summary>
	private void SelectLanguageENG()
	{
		FindObjectOfType<LocalizationData>().SelectLanguage("ENG");
	}
	
	private void SelectLanguageGER()
	{
		FindObjectOfType<LocalizationData>().SelectLanguage("GER");
	}
	
	private void SelectLanguageFR()
	{
		FindObjectOfType<LocalizationData>().SelectLanguage("FR");
	}
	
	private void SelectLanguageSPA()
	{
		FindObjectOfType<LocalizationData>().SelectLanguage("SPA");
	}
	
	private void SelectLanguageITA()
	{
		FindObjectOfType<LocalizationData>().SelectLanguage("ITA");
	}
	
	public void SelectLanguage(string languageID)
	{
		FindObjectOfType<LocalizationData>().SelectLanguage(languageID);
	}
	
	/// <summary>
	/// The unlock mask, season-pass flag and language are read before removeAll so they can be
	/// written back. Debug builds reset the mask to 1 (chapter one only) and drop the season pass.
	/// Release builds keep both. Language is kept either way.
	/// </summary>
	public void ClearSaveAndStartChapter1() 
	{
		Chapters unlockedChapters = (Chapters)P31Prefs.getInt("UnlockedChapters");
		bool hasPurchasedSeasonPass = P31Prefs.getBool("HasPurchasedSeasonPass");
		int useLanguage = P31Prefs.getInt("UseLanguage", 0);
		
		Debug.Log("Clearing save");
		P31Prefs.removeAll();
		
		StoreUIState.Instance.ItemStoreUI.ClearStoreSaveData();
		
		// These PlayerPrefs keys are reset or deleted one by one through Unity's PlayerPrefs.
		PlayerPrefs.SetInt("Ch4_AdvMode_day_only4build_do_not_edit_clear_save", 0);
		PlayerPrefs.SetInt("Ch4_AdvMode_night", 0);
		PlayerPrefs.SetInt("EquipmentTutorialShown", 0);
		
		
		PlayerPrefs.DeleteKey("ComicWaypointSaveChapter1part2_2");
		PlayerPrefs.DeleteKey("ComicWaypointSaveChapter4scene5");

		if(Debug.isDebugBuild)
		{
			P31Prefs.setInt("UnlockedChapters", 1);
			P31Prefs.setInt("UseLanguage", useLanguage);
			P31Prefs.synchronize();
		}
		else
		{
			P31Prefs.setInt("UnlockedChapters", (int)unlockedChapters);
			P31Prefs.setBool("HasPurchasedSeasonPass", hasPurchasedSeasonPass);
			P31Prefs.setInt("UseLanguage", useLanguage);
			P31Prefs.synchronize();
		}
		
		PlayerPrefs.Save();
		
		LoadNextLevel.LoadLevel("Chapter1Part1_organized");
	}

	/// <summary>
	/// Makes one button per language, 1.25 scale, stacked 115 units apart on local y from 0; the
	/// third language (i = 2) sits at y = 230. The prefab must carry
	/// ChapterSelectionLanguageButton. Its click target is the parent of LanguageButtonParent.
	/// </summary>
	public void GenerateLanguageButtons()
	{
		for(var i = 0; i < LocalizationData.LocalizationLanguages.Languages.Count; ++i)
		{
			LocalizationLanguageData.LocalizationLanguage data = LocalizationData.LocalizationLanguages.Languages[i];
			GameObject g = (GameObject)Instantiate(this.LanguageButtonPrefab, Vector3.zero, Quaternion.identity);
			g.transform.parent = this.LanguageButtonParent.transform;
			g.transform.localScale = Vector3.one * 1.25f;
			g.transform.localPosition = new Vector3(0, 115 * i, 0);
			
			ChapterSelectionLanguageButton languageButton = g.GetComponent<ChapterSelectionLanguageButton>();
			languageButton.ClickHandlerActivate.target = this.LanguageButtonParent.transform.parent.gameObject;
			languageButton.Label.text = data.LanguageName;
			languageButton.LanguageID = data.ID;
		}
	}

	public bool IsChapterUnlocked(Chapters chapter)
	{
		return LAHelpers.Contains<Chapters>(UnlockedChapters, chapter);
	}

	/// <summary>
	/// Starts a transaction restore first if Soomla has not done one yet. NONE and ONE count as
	/// owned. TWO to FOUR need a positive balance of their unlock item. ALL and combined flags
	/// return false.
	/// </summary>
	public bool HasBoughtChapter(Chapters chapter)
	{

		if(SoomlaStore.TransactionsAlreadyRestored() == false) 
		{
			SoomlaStore.RestoreTransactions();
			Debug.Log("RESTORING TRANSACTIONS!");
		}

		switch(chapter)
		{
			case Chapters.NONE: return true;
			case Chapters.ONE: return true;
			case Chapters.TWO: 
				if(StoreInventory.GetItemBalance(LightsApprenticeStoreAssets.UNLOCK_CHAPTER2.ItemId) > 0)
					return true;
				return false;
			case Chapters.THREE: 
				if(StoreInventory.GetItemBalance(LightsApprenticeStoreAssets.UNLOCK_CHAPTER3.ItemId) > 0) 
					return true;
				return false;
			case Chapters.FOUR: 
				if(StoreInventory.GetItemBalance(LightsApprenticeStoreAssets.UNLOCK_CHAPTER4.ItemId) > 0)
					return true;
				return false;
			default: return false;
		}
	}

	/// <summary>
	/// Only chapters two to four start a Soomla purchase, and other values do nothing. Purchases
	/// are reported through StoreEvents.OnItemPurchased, not a return value.
	/// </summary>
	public void BuyChapter(Chapters Chapter)
	{
		
		switch(Chapter)
		{
			case Chapters.TWO:
				Soomla.Store.StoreInventory.BuyItem(LightsApprenticeStoreAssets.UNLOCK_CHAPTER2.ItemId);
				Debug.Log("Buying CHAPTER 2");
				break;
			case Chapters.THREE:
				Debug.Log("Buying CHAPTER 3");
				Soomla.Store.StoreInventory.BuyItem(LightsApprenticeStoreAssets.UNLOCK_CHAPTER3.ItemId);
				break;
			case Chapters.FOUR:
				Debug.Log("Buying CHAPTER 4");
				Soomla.Store.StoreInventory.BuyItem(LightsApprenticeStoreAssets.UNLOCK_CHAPTER4.ItemId);
				break;
			default: 
				break;
		}									
	}	
}
