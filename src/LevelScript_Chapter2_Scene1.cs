/*
 * Level script for the first chapter-two scene. It holds the three visit flags that
 * Chapter2MapPanel reads. Each Do...Used method sets its flag, plays a click sound and calls
 * UpdateState on every panel in the scene. A small shop lets the player select one of seven slots
 * through UpdateShop and buy with ShopBuy. LoadScene2 saves and moves on to Chapter2_Scene2.
 */
using UnityEngine;

public class LevelScript_Chapter2_Scene1 : LevelScript
{
	public static readonly int SaveID = 1;
	
	public bool MarketUsed;
	public bool TownHallUsed;
	public bool SquareUsed;
	
	// Use this for initialization
	void Start ()
	{
		DoSceneLoad();
		
		// Panels are synced with the flags once at start.
		foreach(var panel in FindObjectsOfType<Chapter2MapPanel>())
		{
			panel.UpdateState();
		}
	}
	
	void TutorialFinished(string id)
	{
		UpdatedCombatChallenge.ActiveChallenge.InputEnabled = true;
	}
	
	protected override void SkipToNextScene()
	{
		LoadNextLevel.LoadLevel("Chapter2_Scene2");
	}

	public void DoMarketUsed()
	{
                MarketUsed = true;
                SoundManager.PlaySound("UI", "woodblock", SoundManager.EFFECT_SOUND);

		foreach(var panels in FindObjectsOfType<Chapter2MapPanel>())
		{
			panels.UpdateState();
		}
	}
	
	public void DoSquareUsed()
	{
                SquareUsed = true;
                SoundManager.PlaySound("UI", "woodblock", SoundManager.EFFECT_SOUND);

		foreach(var panels in FindObjectsOfType<Chapter2MapPanel>())
		{
			panels.UpdateState();
		}
	}
	
	public void DoTownHallUsed()
	{
		TownHallUsed = true;
                SoundManager.PlaySound("UI", "woodblock", SoundManager.EFFECT_SOUND);
		foreach(var panels in FindObjectsOfType<Chapter2MapPanel>())
		{
			panels.UpdateState();
		}
	}
	
	public void LoadScene2()
	{
                SoundManager.PlaySound("UI", "woodblock", SoundManager.EFFECT_SOUND);

		DoSceneSave();
		
		// Records SaveID 1 as chapter two's stage before loading the next scene.
		P31Prefs.setInt("STAGE_" + ChapterSelectionMenuHandler.Chapters.TWO, SaveID);
		
		Debug.Log(P31Prefs.getInt("STAGE_" + ChapterSelectionMenuHandler.Chapters.TWO));
		LoadNextLevel.LoadLevel("Chapter2_Scene2");
	}
	
	public GameObject ShopIndicator;
	/// <summary>
	/// -1 means no slot has been chosen yet, and ShopBuy then refuses.
	/// </summary>
	int selectedShopIndex = -1;
	void UpdateShop(GameObject button, int index)
	{
		if(InstancedMonoBehaviour<GameMenu>.Instance && InstancedMonoBehaviour<GameMenu>.Instance.AnyMenuDisplayed)
			return;
		
		// Selection is frozen once a purchase has moved shopState to 1.
		if(shopState != 0)
			return;

		SoundManager.PlaySound("UI", "woodblock", SoundManager.EFFECT_SOUND);
		
		selectedShopIndex = index;
		// The indicator takes the button's world position, then its local x and z are zeroed so
		// only its height follows the button.
		ShopIndicator.transform.position = button.transform.position;
		ShopIndicator.transform.localPosition = new Vector3(0, ShopIndicator.transform.localPosition.y, 0);
		ShopIndicator.GetComponentInChildren<UISprite>().alpha = 1;
	}
	
	int shopState = 0;
	
	void Shop0Clicked(GameObject obj)
	{
		UpdateShop(obj, 0);
	}
	void Shop1Clicked(GameObject obj)
	{
		UpdateShop(obj, 1);
	}
	void Shop2Clicked(GameObject obj)
	{
		UpdateShop(obj, 2);
	}
	void Shop3Clicked(GameObject obj)
	{
		UpdateShop(obj, 3);
	}
	void Shop4Clicked(GameObject obj)
	{
		UpdateShop(obj, 4);
	}
	void Shop5Clicked(GameObject obj)
	{
		UpdateShop(obj, 5);
	}
	void Shop6Clicked(GameObject obj)
	{
		UpdateShop(obj, 6);
	}
	
	void ShopBuy()
	{
		if(InstancedMonoBehaviour<GameMenu>.Instance && InstancedMonoBehaviour<GameMenu>.Instance.AnyMenuDisplayed)
			return;
		
		// Only slot 0 buys: it sets shopState to 1, which locks UpdateShop, and advances the
		// comic; any other slot, including none at -1, plays the wrong-choice sound.
		if(selectedShopIndex == 0)
		{
            SoundManager.PlaySound("UI", "get_item", SoundManager.EFFECT_SOUND);
            
			Debug.Log("BUYING ");
			shopState = 1;
			InstancedMonoBehaviour<ComicInputHandler>.Instance.MoveToNextPoint(true);
		} else
		{
                        SoundManager.PlaySound("UI", "choice_wrong", SoundManager.EFFECT_SOUND);
			
			Debug.Log("Not buying");
		}
	}
}
