/*
 * Drives a comic-style chapter scene. On start it loads scene state, listens for waypoint arrivals
 * and teleports to the save spot whose index is stored under _comicWaypointSaveKey; reaching a
 * listed save spot stores its index, so a reload resumes there. Choice flags in choiceUsedList are
 * set through DoChoiceUsed and read every frame by map panels. A small shop lets one button be
 * selected and bought, after which selection is locked. Other methods grant skills, refresh
 * character stat labels, record the stage in preferences and load the next scene.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelScript_Template2 : LevelScript
{
	/// <summary>
	/// PlayerPrefs key holding the ComicWaypointSaveSpots index of the last save spot reached. It
	/// is deleted when stage 6 skips ahead or chapter four is saved, so the next start does not
	/// teleport.
	/// </summary>
	private const string _comicWaypointSaveKey = "ComicWaypointSaveChapter4scene5";

	public static readonly int SaveID = 1;

	public ChapterSelectionMenuHandler.Chapters chapter = ChapterSelectionMenuHandler.Chapters.FOUR;

	/// <summary>
	/// One flag per choice, indexed by the number passed to DoChoiceUsed. Its length must cover
	/// every index used, including each collider index MapPanelData reads.
	/// </summary>
	public List<bool> choiceUsedList;

	/// <summary>
	/// Only waypoints in this list are saved on arrival, and their order defines the stored index,
	/// so reordering it changes where existing saves resume.
	/// </summary>
	public List<ComicWaypoint> ComicWaypointSaveSpots;

	public static readonly int Chapter4_Stage1 = 1;
	public static readonly int Chapter4_Stage2 = 2;
	public static readonly int Chapter4_Stage3 = 3;
	public static readonly int Chapter4_Stage4 = 4;
	public static readonly int Chapter4_Stage5 = 5;
	public static readonly int Chapter4_Stage6 = 6;
	public static readonly int Chapter4_Stage7 = 7;
	public static readonly int Chapter4_Stage8 = 8;
	public static readonly int Chapter4_Stage9 = 9;

	/// <summary>
	/// Last chosen shop button index; -1 means none, which ShopBuy treats as not buying.
	/// </summary>
	private int selectedShopIndex = -1;

	/// <summary>
	/// 0 while the shop is open; a purchase in ShopBuy sets it to 1, and UpdateShop then ignores
	/// clicks.
	/// </summary>
	private int shopState = 0;

	public string sceneName;

	public GameObject ShopIndicator;

	public UIStarLabel ComicStarsStrength;

	public UIStarLabel ComicStarsSpeed;

	public UIStarLabel ComicStarsIntelligence;

	public UILabel HitpointsLabel;

	public UIStarLabel ComicStarsStrengthTlob;

	public UIStarLabel ComicStarsSpeedTlob;

	public UIStarLabel ComicStarsIntelligenceTlob;

	public UIStarLabel ComicStarsStrengthMya;

	public UIStarLabel ComicStarsSpeedMya;

	public UIStarLabel ComicStarsIntelligenceMya;

	public UIStarLabel ComicStarsStrengthIxvanix;

	public UIStarLabel ComicStarsSpeedIxvanix;

	public UIStarLabel ComicStarsIntelligenceIxvanix;

	public UILabel HitpointsLabelTlob;

	public UILabel HitpointsLabelMya;

	public UILabel HitpointsLabelIxvanix;

	/// <summary>
	/// Chooses the scene SkipToNextScene loads, and is the value written to STAGE_FOUR by LoadScene
	/// for chapter four and by LoadNextPart.
	/// </summary>
	[Range(1f, 10f)]
	public int stage = Chapter4_Stage1;

	private void Start()
	{
		DoSceneLoad();

		InstancedMonoBehaviour<ComicInputHandler>.Instance.ArrivedAtWaypoint +=
			Instance_ArrivedAtWaypoint;

		// -1 is returned when the key is absent, which skips the teleport.
		int savedIndex = PlayerPrefs.GetInt(_comicWaypointSaveKey, -1);

		if(savedIndex != -1)
		{
			// Guards against an index stored when the list was longer; such an index is only
			// logged and no teleport happens.
			if(savedIndex < ComicWaypointSaveSpots.Count)
			{
				InstancedMonoBehaviour<ComicInputHandler>.Instance.
					                         TeleportTo(ComicWaypointSaveSpots[PlayerPrefs.GetInt(_comicWaypointSaveKey)]);
			}
			else
			{
				Debug.Log("Tried to load comic waypoint save data with non existing index! index: " + savedIndex);
			}
		}
	}

	/// <summary>
	/// Matches by reference. The first match stores its index, flushes PlayerPrefs and saves level
	/// data; a waypoint outside the list saves nothing.
	/// </summary>
	private void Instance_ArrivedAtWaypoint(ComicWaypoint wp)
	{
		for(int i = 0; i < ComicWaypointSaveSpots.Count; i++)
		{
			if(ComicWaypointSaveSpots[i] == wp)
			{
                PlayerPrefs.SetInt(_comicWaypointSaveKey, i);
                PlayerPrefs.Save();
				SaveLevelData();
                break;
            }
		}
	}

	private void TutorialFinished(string id)
	{
		UpdatedCombatChallenge.ActiveChallenge.InputEnabled = true;
	}

	/// <summary>
	/// Only stages 1, 2, 3, 4, 6 and 8 load a scene; any other stage returns without loading. Stage
	/// 6 clears the waypoint save first.
	/// </summary>
	protected override void SkipToNextScene()
	{
		switch(stage)
		{
			case 1:
                {
                    LoadNextLevel.LoadLevel("Chapter4_Scene_1_1");
                    break;
                }
			case 2:
                {
                    LoadNextLevel.LoadLevel("Chapter4_Scene_1_2");
                    break;
                }
			case 3:
                {
                    LoadNextLevel.LoadLevel("ChapterX_Scene_1_3");
                    break;
                }
			case 4:
                {
                    LoadNextLevel.LoadLevel("Ch4_AdvMode_night");
                    break;
                }
			case 6:
                {
                    PlayerPrefs.DeleteKey(_comicWaypointSaveKey);
                    LoadNextLevel.LoadLevel("Ch4_AdvMode_day_only4build_do_not_edit");
                    break;
                }
			case 8:
                {
                    LoadNextLevel.LoadLevel("ChapterX_Scene_1_6");
                    break;
                }

			
			default:
                {
                    break;
                }
		}
	}

	/// <summary>
	/// number indexes choiceUsedList directly, so a value outside 0 to Count-1 throws
	/// ArgumentOutOfRangeException before the sound plays; marking a choice twice leaves it true.
	/// </summary>
	public void DoChoiceUsed(int number)
	{
		this.choiceUsedList[number] = true;

		SoundManager.PlaySound("UI", "woodblock", SoundManager.EFFECT_SOUND);
	}

	/// <summary>
	/// Writes the key STAGE_ plus the chapter enum's name, for example STAGE_THREE, then loads
	/// sceneName. Chapters one to three store SaveID (1), chapter four stores stage and clears the
	/// waypoint save, and an unlisted chapter writes no key.
	/// </summary>
	public void LoadScene()
	{
		SoundManager.PlaySound("UI", "woodblock", SoundManager.EFFECT_SOUND);

		this.DoSceneSave();
		switch(chapter)
		{
			case ChapterSelectionMenuHandler.Chapters.ONE:
                {
                    P31Prefs.setInt("STAGE_" + ChapterSelectionMenuHandler.Chapters.ONE, LevelScript_Template2.SaveID);
                    Debug.Log(P31Prefs.getInt("STAGE_" + ChapterSelectionMenuHandler.Chapters.ONE));
                    break;
                }
			case ChapterSelectionMenuHandler.Chapters.TWO:
                {
                    P31Prefs.setInt("STAGE_" + ChapterSelectionMenuHandler.Chapters.TWO, LevelScript_Template2.SaveID);
                    Debug.Log(P31Prefs.getInt("STAGE_" + ChapterSelectionMenuHandler.Chapters.TWO));
                    break;
                }
			case ChapterSelectionMenuHandler.Chapters.THREE:
                {
                    P31Prefs.setInt("STAGE_" + ChapterSelectionMenuHandler.Chapters.THREE, LevelScript_Template2.SaveID);
                    Debug.Log(P31Prefs.getInt("STAGE_" + ChapterSelectionMenuHandler.Chapters.THREE));
                    break;
                }
			case ChapterSelectionMenuHandler.Chapters.FOUR:
                {
                    PlayerPrefs.DeleteKey(_comicWaypointSaveKey);
                    PlayerPrefs.Save();

                    P31Prefs.setInt("STAGE_" + ChapterSelectionMenuHandler.Chapters.FOUR, stage);
                    Debug.Log(P31Prefs.getInt("STAGE_" + ChapterSelectionMenuHandler.Chapters.FOUR));
                    break;
                }
		}

		this.DoSceneSave();
        LoadNextLevel.LoadLevel(this.sceneName);
	}

	/// <summary>
	/// Ignored while a game menu is open or after a purchase has set shopState. Otherwise the
	/// indicator moves to the button's world position, then its local x and z are reset to 0, so it
	/// keeps only the button's height within its parent, and it becomes fully visible.
	/// </summary>
	private void UpdateShop(GameObject button, int index)
	{
		if(InstancedMonoBehaviour<GameMenu>.Instance && InstancedMonoBehaviour<GameMenu>.Instance.AnyMenuDisplayed)
		{
			return;
		}

		if(shopState != 0)
		{
			return;
		}

		SoundManager.PlaySound("UI", "woodblock", SoundManager.EFFECT_SOUND);

		selectedShopIndex = index;

		ShopIndicator.transform.position = button.transform.position;
		ShopIndicator.transform.localPosition = new Vector3(0, ShopIndicator.transform.localPosition.y, 0);
		ShopIndicator.GetComponentInChildren<UISprite>().alpha = 1;
	}

	/// <summary>
	/// Each ShopNClicked handler passes its button and a fixed index from 0 to 6 to UpdateShop.
	/// </summary>
	private void Shop0Clicked(GameObject obj)
	{
		UpdateShop(obj, 0);
	}

	private void Shop1Clicked(GameObject obj)
	{
		UpdateShop(obj, 1);
	}

	private void Shop2Clicked(GameObject obj)
	{
		UpdateShop(obj, 2);
	}

	private void Shop3Clicked(GameObject obj)
	{
		UpdateShop(obj, 3);
	}

	private void Shop4Clicked(GameObject obj)
	{
		UpdateShop(obj, 4);
	}

	private void Shop5Clicked(GameObject obj)
	{
		UpdateShop(obj, 5);
	}

	private void Shop6Clicked(GameObject obj)
	{
		UpdateShop(obj, 6);
	}

	/// <summary>
	/// Only index 0 counts as a purchase: it sets shopState, which locks selection, and advances
	/// the comic to the next point. Any other index, including -1 when nothing was selected, plays
	/// the wrong-choice sound and changes nothing.
	/// </summary>
	private void ShopBuy()
	{
		if(InstancedMonoBehaviour<GameMenu>.Instance && InstancedMonoBehaviour<GameMenu>.Instance.AnyMenuDisplayed)
		{
			return;
		}

		if(selectedShopIndex == 0)
		{
			SoundManager.PlaySound("UI", "get_item", SoundManager.EFFECT_SOUND);

			Debug.Log("BUYING ");

			shopState = 1;
			InstancedMonoBehaviour<ComicInputHandler>.Instance.MoveToNextPoint(true);
		}
		else
		{
			SoundManager.PlaySound("UI", "choice_wrong", SoundManager.EFFECT_SOUND);

			Debug.Log("Not buying");
		}
	}

	/// <summary>
	/// Saves auto and scene data, then forces a garbage collection before the scene change. It
	/// reports chapter 4 complete to the quest chain and stores stage under STAGE_FOUR and 8 under
	/// CompletedChapter. Last, it opens the chapter selection menu.
	/// </summary>
	public void LoadNextPart()
	{
		SaveAutoData();
		DoSceneSave();
		System.GC.Collect();
		Quest.ChainProgress.ChapterCompleted(4);
		P31Prefs.setInt("STAGE_" + ChapterSelectionMenuHandler.Chapters.FOUR, stage);
		P31Prefs.setInt("CompletedChapter", 8);

		Application.LoadLevel("ChapterSelectionMenu");
	}

	/// <summary>
	/// Each Learn method adds skill ids to a team member fetched by name, then queues one localized
	/// message with a 0.5 argument; LearnPacifistSkills adds four skills under a single message.
	/// </summary>
	public void LearnCrystalWave()
	{
		InstancedMonoBehaviour<PlayerTeam>.Instance.GetCharacter("Nate").AddAdditionalSkill("NATE_CRYSTAL_WAVE");
		Debug.Log("Nate learns crystal wave");
		InstancedMonoBehaviour<InfoBox>.Instance.AddLocalizedMessageToQueue("SkillLearn_CrystalWave", false, 0.5f);
	}

	public void LearnCrystalBarrier()
	{
		InstancedMonoBehaviour<PlayerTeam>.Instance.GetCharacter("Nate").AddAdditionalSkill("NATE_CRYSTAL_BARRIER");
		Debug.Log("Nate learns crystal barrier");
		InstancedMonoBehaviour<InfoBox>.Instance.AddLocalizedMessageToQueue("SkillLearn_CrystalBarrier", false, 0.5f);
	}

	public void LearnWarriorSkills()
	{
		InstancedMonoBehaviour<PlayerTeam>.Instance.GetCharacter("Nate").AddAdditionalSkill("NATE_WARRIOR");
		Debug.Log("Nate learns warrior transformation");
		InstancedMonoBehaviour<InfoBox>.Instance.AddLocalizedMessageToQueue("SkillLearn_Warrior", false, 0.5f);
	}

	public void LearnPacifistSkills()
	{
		InstancedMonoBehaviour<PlayerTeam>.Instance.GetCharacter("Nate").AddAdditionalSkill("NATE_PACIFIST");
		InstancedMonoBehaviour<PlayerTeam>.Instance.GetCharacter("Nate").AddAdditionalSkill("NATE_TAUNT");
		InstancedMonoBehaviour<PlayerTeam>.Instance.GetCharacter("Nate").AddAdditionalSkill("NATE_ACTIVE_DISARM");
        InstancedMonoBehaviour<PlayerTeam>.Instance.GetCharacter("Nate").AddAdditionalSkill("NATE_COUNTER_DISARM");
        Debug.Log("Nate learns pacifist transformation");
		InstancedMonoBehaviour<InfoBox>.Instance.AddLocalizedMessageToQueue("SkillLearn_Pacifist", false, 0.5f);
	}

	public void LearnSmokeBomb()
	{
		InstancedMonoBehaviour<PlayerTeam>.Instance.GetCharacter("Mya").AddAdditionalSkill("MYA_SMOKE_BOMB");
		Debug.Log("Mya learns Smoke Bomb");
		InstancedMonoBehaviour<InfoBox>.Instance.AddLocalizedMessageToQueue("MYA_SMOKE_BOMB", false, 0.5f);
	}

	public void LearnSmash()
	{
		InstancedMonoBehaviour<PlayerTeam>.Instance.GetCharacter("Mya").AddAdditionalSkill("MYA_SMASH");
		Debug.Log("Mya learns Smash");
		InstancedMonoBehaviour<InfoBox>.Instance.AddLocalizedMessageToQueue("MYA_SMASH", false, 0.5f);
	}

	public void LearnMonsterComboSkill()
	{
		InstancedMonoBehaviour<PlayerTeam>.Instance.GetCharacter("IxvaNix").AddAdditionalSkill("IXVANIX_MONSTER_COMBO");
		Debug.Log("K-Ken Learns Monster Combo Skill");
		InstancedMonoBehaviour<InfoBox>.Instance.AddLocalizedMessageToQueue("IXVANIX_MONSTER_COMBO", false, 0.5f);
	}

	public void LearnDrainLifeSkill()
	{
		InstancedMonoBehaviour<PlayerTeam>.Instance.GetCharacter("IxvaNix").AddAdditionalSkill("IXVANIX_DRAIN");
		Debug.Log("K-Ken learns Drain Life Skill");
		InstancedMonoBehaviour<InfoBox>.Instance.AddLocalizedMessageToQueue("IXVANIX_DRAIN", false, 0.5f);
	}

	/// <summary>
	/// Each character block runs only when its strength label is assigned. That one check covers
	/// the whole set, so the speed, intelligence and hitpoint labels of that set must be assigned
	/// too, or the block throws NullReferenceException.
	/// </summary>
	public void UpdateComicStats()
	{
		if(ComicStarsStrength != null)
		{
			PlayerCharacter Nate = InstancedMonoBehaviour<PlayerTeam>.Instance.GetCharacter("Nate");
			ComicStarsStrength.SetValue(Nate.CombatChallengeData.TotalStrength);
			ComicStarsSpeed.SetValue(Nate.CombatChallengeData.TotalSpeed);
			ComicStarsIntelligence.SetValue(Nate.CombatChallengeData.TotalIntellect);
			HitpointsLabel.text = Nate.MaxHitpoints.ToString();
		}

		if(ComicStarsStrengthTlob != null)
		{
			PlayerCharacter Tlob = InstancedMonoBehaviour<PlayerTeam>.Instance.GetCharacter("Tlob");
			ComicStarsStrengthTlob.SetValue(Tlob.CombatChallengeData.TotalStrength);
			ComicStarsSpeedTlob.SetValue(Tlob.CombatChallengeData.TotalSpeed);
			ComicStarsIntelligenceTlob.SetValue(Tlob.CombatChallengeData.TotalIntellect);
			HitpointsLabelTlob.text = Tlob.MaxHitpoints.ToString();
		}

		if(ComicStarsStrengthMya != null)
		{
			PlayerCharacter Mya = InstancedMonoBehaviour<PlayerTeam>.Instance.GetCharacter("Mya");
			ComicStarsStrengthMya.SetValue(Mya.CombatChallengeData.TotalStrength);
			ComicStarsSpeedMya.SetValue(Mya.CombatChallengeData.TotalSpeed);
			ComicStarsIntelligenceMya.SetValue(Mya.CombatChallengeData.TotalIntellect);
			HitpointsLabelMya.text = Mya.MaxHitpoints.ToString();
		}

		if(ComicStarsStrengthIxvanix != null)
		{
			PlayerCharacter IxvaNix = InstancedMonoBehaviour<PlayerTeam>.Instance.GetCharacter("Ixvanix");
			ComicStarsStrengthIxvanix.SetValue(IxvaNix.CombatChallengeData.TotalStrength);
			ComicStarsSpeedIxvanix.SetValue(IxvaNix.CombatChallengeData.TotalSpeed);
			ComicStarsIntelligenceIxvanix.SetValue(IxvaNix.CombatChallengeData.TotalIntellect);
			HitpointsLabelIxvanix.text = IxvaNix.MaxHitpoints.ToString();
		}
	}
}
