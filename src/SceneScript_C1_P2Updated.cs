/*
 * Drives one level scene. It restores saved level data and the last comic save spot, records new
 * save spots as the player reaches them, and handles the scene's trigger, dialog and custom-event
 * callbacks. The release-valve choice sets UsedReleaseValve, which UpdateEndPanels turns into one
 * of two sets of visible end objects. DisplayLearnedSkillPanel decides the sword-or-shield choice,
 * and LearnSwordShield applies it later, which also changes the shadow-minion fight's outcome
 * panels. The two loading methods save, record stage progress and switch scenes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SceneScript_C1_P2Updated : LevelScript
{
    /// <summary>
    /// PlayerPrefs key holding the index into ComicWaypointSaveSpots of the last save spot reached;
    /// -1 or an absent key means none.
    /// </summary>
    private const string _comicWaypointSaveKey = "ComicWaypointSaveChapter1part2_2";

    public List<GameObject> SwitchBoxCylinders;
    public List<ComicWaypoint> ComicWaypointSaveSpots;
    public Challenge EyeBatChallenge;

    public List<GameObject> ExplodeObjects;
    public List<GameObject> NotExplodeObjects;

    public ComicWaypoint TestWaypoint;

    [SavedData("c1p2_usedvalve", typeof(bool), false, true, true)]
    public bool UsedReleaseValve;

	public GameObject SoundsPreRelease;
	public GameObject SoundsPostRelease;

	public GameObject PanelReleasedPressure;
	public GameObject PanelLeftPressure;

	public GameObject ParticleFlow4;
	public GameObject ParticleFlow5;

	public Animation ReleaseValve;

	public TriggerBase ReleaseValveTrigger;

	public Animation Heart;
	public Animation Crusher;
    public Animation ElevatorGenerator;
    public Animation ElevatorDoor;
    public List<GameObject> GameObjectsToDisableOnSwitchUsed;
    public List<GameObject> GameObjectsToEnableOnSwitchUsed;
	public TriggerBase Breaker;

    public GameObject ProtectPanel;
    public GameObject Choices;
    public GameObject AttackPanel;
    public GameObject LastAdventureModePanelFadeIn;
    public ComicWaypoint LastAdventurePointMoveTo;
    public GameObject AdventureModeParent;
    public bool LearnedSword = false;

	public GameObject LearnedSwordPanel;
	public GameObject LearnedShieldPanel;
	public GameObject ShadowMinionOutcomeSword;
	public GameObject ShadowMinionOutcomeShield;

	public UpdatedCombatChallenge ShadowMinionChallenge;
    public UIMenuStarLabel SwordShieldTopStars;
    public UIMenuStarLabel SwordShieldBottomStars;
    public UILabel SwordShieldTopStarsLabel;
    public UILabel SwordShieldNameLabel;

    public UILabel HpDisplayLabel;

	void Start()
	{
	    Debug.Log("Started scene " + Application.loadedLevelName);
        LoadLevelData();
        // Auto data is loaded only outside the editor.
        if (!Application.isEditor)
        {
            LoadAutoData();
        }
        // Check if save data exists for this scene!
	    InstancedMonoBehaviour<ComicInputHandler>.Instance.ArrivedAtWaypoint +=
	        Instance_ArrivedAtWaypoint;

	    // An index past the end of ComicWaypointSaveSpots is logged and no teleport happens.
	    int waypoint = PlayerPrefs.GetInt(_comicWaypointSaveKey, -1);
	    if (waypoint != -1)
	    {
	        if (waypoint >= ComicWaypointSaveSpots.Count)
	        {
	            Debug.Log("Tried to load comic waypoint save data with non existing index! index: " + waypoint);
	        }
	        else
	        {
	            InstancedMonoBehaviour<ComicInputHandler>.Instance.TeleportTo(
	                ComicWaypointSaveSpots[PlayerPrefs.GetInt(_comicWaypointSaveKey)]);
	        }
	    }

	    InstancedMonoBehaviour<ChallengeObserver>.Instance.Started +=
	        Instance_Started;

        if (HpDisplayLabel != null)
	    {
	        var nate = InstancedMonoBehaviour<PlayerTeam>.Instance.GetCharacter("Nate");
	        if (nate != null)
	        {
	            // For example, MaxHitpoints 12 gives "Nate    1/12"; the left number is the
	            // literal 1.
	            HpDisplayLabel.text = "Nate    1/" + nate.MaxHitpoints;
	        }
	   }

	    UpdateEndPanels();
	}

    public void ClearSavePoints()
    {
        PlayerPrefs.SetInt(_comicWaypointSaveKey, -1);
    }

    /// <summary>
    /// The stored value is the spot's position in ComicWaypointSaveSpots, so reordering that list
    /// changes where existing saves resume. Waypoints not in the list are ignored.
    /// </summary>
    private void Instance_ArrivedAtWaypoint(ComicWaypoint wp)
    {
        // Check if I am a waypoint save spot
        for (int i = 0; i < ComicWaypointSaveSpots.Count; i++)
        {
            if (ComicWaypointSaveSpots[i] == wp)
            {
                // Save data 
                PlayerPrefs.SetInt(_comicWaypointSaveKey, i);
                SaveLevelData();
                break;
            }
        }
    }

    /// <summary>
    /// Only EyeBatChallenge is affected, and only while its tutorial has not been shown. Input is
    /// turned off at once and again after 0.2 s, and the tutorial opens after 1.5 s.
    /// TutorialFinished turns input back on for the active challenge.
    /// </summary>
    private void Instance_Started(Challenge challenge, bool beforeInitialization)
    {
        if (challenge == EyeBatChallenge)
        {
            // check if we did it before!
            if (InstancedMonoBehaviour<TutorialBox>.Instance.GetTutorialById("EyeBatTutorial").HasBeenShown)
            {
                return;
            }

            challenge.InputEnabled = false;

            // just to make it so the first combat turn isnt skipped
            LAHelpers.ExecuteIn(0.2f, () => {
                challenge.InputEnabled = false;
            });

            LAHelpers.ExecuteIn(1.5f, () => {
                InstancedMonoBehaviour<TutorialBox>.Instance.StartTutorialEntry("EyeBatTutorial");
            });
      
        }

    }

    private void TutorialFinished(string id)
    {
        UpdatedCombatChallenge.ActiveChallenge.InputEnabled = true;
    }

	/// <summary>
	/// The two groups are mutually exclusive: NotExplodeObjects show when the valve was used,
	/// ExplodeObjects when it was not.
	/// </summary>
	void UpdateEndPanels()
	{
	    foreach (var obj in NotExplodeObjects)
	    {
	        obj.SetActive(UsedReleaseValve);
	    }

	    foreach (var obj in ExplodeObjects)
	    {
	        obj.SetActive(!UsedReleaseValve);
	    }
	}

	/// <summary>
	/// SwitchBoxCylinders needs at least three entries here and in SwitchTurnedOff. The flag is set
	/// last, so UpdateEndPanels sees the new choice.
	/// </summary>
	private void ReleaseValveTurned(DialogSystem b)
	{
        SwitchBoxCylinders[0].transform.localScale = new Vector3(1f, 0.45f, 1f);
        SwitchBoxCylinders[1].transform.localScale = new Vector3(1f, 0.48f, 1f);
        SwitchBoxCylinders[2].transform.localScale = new Vector3(1f, 0f, 1f);

		PanelLeftPressure.SetActive(false);
		PanelReleasedPressure.SetActive(true);

		ParticleFlow4.SetActive(false);
		ParticleFlow5.SetActive(true);

		ReleaseValve.Play("Open");

		ReleaseValveTrigger.Enabled = false;

		SoundsPostRelease.SetActive(true);
		SoundsPreRelease.SetActive(false);

		SoundManager.PlaySound("UI", "Rotating_Valve_00", SoundManager.EFFECT_SOUND * 0.5f);
	    UsedReleaseValve = true;
	    UpdateEndPanels();
    }

	/// <summary>
	/// Sets only the pressure panels and the flag; cylinders, particles, sounds and the valve
	/// trigger are left as they are.
	/// </summary>
	private void ReleaseValveLeft(DialogSystem b)
	{
	    PanelLeftPressure.SetActive(true);
	    PanelReleasedPressure.SetActive(false);
	    UsedReleaseValve = false;
        UpdateEndPanels();
    }

	public void SwitchTurnedOff(GenericTriggerAction a)
	{
		Heart.Stop();
		Heart.Play("Overworked (loop)");
		Crusher.Play("OverWorked");
		ElevatorGenerator.Play("Overworked");
        SwitchBoxCylinders[0].transform.localScale = new Vector3(1f, 1f, 1f);
        SwitchBoxCylinders[1].transform.localScale = new Vector3(1f, 1f, 1f);
        SwitchBoxCylinders[2].transform.localScale = new Vector3(1f, 0f, 1f);

        // Null entries in either list are skipped.
        foreach (var obj in GameObjectsToEnableOnSwitchUsed)
        {
            if (obj != null)
            {
                obj.SetActive(true);
            }
        }

        foreach (var obj in GameObjectsToDisableOnSwitchUsed)
        {
            if (obj != null)
            {
                obj.SetActive(false);
            }
        }
	}

	private void ElevatorButtonAfter(GenericTriggerAction a)
	{
	}

	public void WentThroughGrate(GenericTriggerAction a)
	{
		Breaker.Enabled = true;
	}

    /// <summary>
    /// Protect and Attack answer the same choice. Each hides Choices, frees comic movement while
    /// still allowing events, grants Nate one skill and queues its message.
    /// </summary>
    public void Protect()
    {
        ProtectPanel.FadeIn(null, 1);
        Choices.SetActive(false);
        InstancedMonoBehaviour<ComicInputHandler>.Instance.Unlock(ComicInputHandler.LockType.COMIC_MOVEMENT_ALLOW_EVENTS);
        InstancedMonoBehaviour<PlayerTeam>.Instance.GetCharacter("Nate").AddAdditionalSkill("NATE_PROTECT");
        InstancedMonoBehaviour<InfoBox>.Instance.AddLocalizedMessageToQueue("SkillLearn_Protect");

    }
    public void Attack()
    {
        AttackPanel.FadeIn(null, 1);
        Choices.SetActive(false);
        InstancedMonoBehaviour<ComicInputHandler>.Instance.Unlock(ComicInputHandler.LockType.COMIC_MOVEMENT_ALLOW_EVENTS);
        InstancedMonoBehaviour<PlayerTeam>.Instance.GetCharacter("Nate").AddAdditionalSkill("NATE_HIT_WEAKSPOT");
        InstancedMonoBehaviour<InfoBox>.Instance.AddLocalizedMessageToQueue("SkillLearn_HitWeakspot");
    }

	private void CrateMoveClick(GenericTriggerAction b)
	{
	    LastAdventureModePanelFadeIn.FadeIn(null, 1);
        // Adventure input stays locked until lastAdventureMover runs on the next comic click. It
        // waits a frame, moves to LastAdventurePointMoveTo, then unlocks adventure input.
        InstancedMonoBehaviour<ComicInputHandler>.Instance.Lock(ComicInputHandler.LockType.ADVENTURE);
	    InstancedMonoBehaviour<ComicInputHandler>.Instance.Unlock(ComicInputHandler.LockType.COMIC_MOVEMENT);
        InstancedMonoBehaviour<ComicInputHandler>.Instance.OverwriteComicClick(lastAdventureMover);
	}

    private IEnumerator lastAdventureMover()
    {
        yield return null;
        InstancedMonoBehaviour<ComicInputHandler>.Instance.AdventureMoveToPoint(LastAdventurePointMoveTo);
        InstancedMonoBehaviour<ComicInputHandler>.Instance.Unlock(ComicInputHandler.LockType.ADVENTURE);
    }

    private void MoveAdventureMode(CustomCodeEvent e)
    {
        AdventureModeParent.transform.localPosition = new Vector3(0f, -204.7f, 0f);
        e.Finish();
    }

    /// <summary>
    /// Reads LearnedSword, which DisplayLearnedSkillPanel sets, so that method must run first;
    /// otherwise the default false leads to the shield.
    /// </summary>
    private void LearnSwordShield(CustomCodeEvent e)
    {
        if (LearnedSword)
        {
            LearnSword();
        }
        else
        {
            LearnShield();
        }
        e.Finish();
    }

    private void DisplayLearnedSkillPanel(CustomCodeEvent e)
    {
       // Sword unless PACIFIST points are strictly higher than WARRIOR points, so a tie such as 3
       // and 3 gives the sword.
       var pacifist = InstancedMonoBehaviour<PlayerTeam>.Instance.GetCharacter("Nate").GetTraitPoints(Trait.TraitType.PACIFIST) > 
        InstancedMonoBehaviour<PlayerTeam>.Instance.GetCharacter("Nate").GetTraitPoints(Trait.TraitType.WARRIOR);
    LearnedSword = !pacifist;
        if (LearnedSword)
        {
            SwordShieldNameLabel.text = LocalizationData.GetIndexData("Skill_LightSword");
            // The star preview raises the chosen stat by 10 and lowers speed by 5. For example,
            // strength 20 and speed 8 show 20 to 30 and 8 to 3.
            SwordShieldTopStars.BaseValue = PlayerCharacter.Nate.CombatChallengeData.TotalStrength;
            SwordShieldTopStars.NewValue = PlayerCharacter.Nate.CombatChallengeData.TotalStrength + 10;

            SwordShieldBottomStars.BaseValue = PlayerCharacter.Nate.CombatChallengeData.TotalSpeed;
            SwordShieldBottomStars.NewValue = PlayerCharacter.Nate.CombatChallengeData.TotalSpeed - 5;

            SwordShieldTopStarsLabel.text = LocalizationData.GetData("Strength");


            LearnedSwordPanel.SetActive(true);
            AchievementManager.Instance.ReportAchievement(Achievements.Got_Light_Sword);
        }
        else
        {
            SwordShieldNameLabel.text = LocalizationData.GetIndexData("Skill_LightShield");
            SwordShieldTopStarsLabel.text = LocalizationData.GetData("Armor");
            SwordShieldTopStars.BaseValue = PlayerCharacter.Nate.CombatChallengeData.TotalDefense;
            SwordShieldTopStars.NewValue = PlayerCharacter.Nate.CombatChallengeData.TotalDefense + 10;

            SwordShieldBottomStars.BaseValue = PlayerCharacter.Nate.CombatChallengeData.TotalSpeed;
            SwordShieldBottomStars.NewValue = PlayerCharacter.Nate.CombatChallengeData.TotalSpeed - 5;
            LearnedShieldPanel.SetActive(true);
            AchievementManager.Instance.ReportAchievement(Achievements.Got_Light_Shield);
        }
       
    }

    private void LearnSword()
    {
       ShadowMinionChallenge.OutcomePanelHandler.OutcomeWin = ShadowMinionOutcomeSword;
        InstancedMonoBehaviour<PlayerTeam>.Instance.GetCharacter("Nate").AddAdditionalSkill("NATE_SUMMON_SWORD");
        InstancedMonoBehaviour<PlayerTeam>.Instance.GetCharacter("Nate").AddAdditionalSkill("NATE_SWORD_CLEAVE");
        InstancedMonoBehaviour<InfoBox>.Instance.AddLocalizedMessageToQueue("SkillLearn_SummonSword");
    }

    private void LearnShield()
    {
        InstancedMonoBehaviour<PlayerTeam>.Instance.GetCharacter("Nate").AddAdditionalSkill("NATE_SUMMON_SHIELD");
        InstancedMonoBehaviour<PlayerTeam>.Instance.GetCharacter("Nate").AddAdditionalSkill("NATE_SHIELD_BASH");
        // Unlike LearnSword, the shield path also replaces the flee panel, which
        // HandleShadowBossOutcome shows when Nate has NATE_SUMMON_SHIELD.
        ShadowMinionChallenge.OutcomePanelHandler.OutcomeWin = ShadowMinionOutcomeShield;
        ShadowMinionChallenge.OutcomePanelHandler.OutcomeFlee = ShadowMinionOutcomeShield;
        InstancedMonoBehaviour<InfoBox>.Instance.AddLocalizedMessageToQueue("SkillLearn_SummonShield");

    }

    /// <summary>
    /// Nothing is shown on a loss. Otherwise the shield skill selects OutcomeFlee, and any other
    /// case selects OutcomeWin.
    /// </summary>
    private void HandleShadowBossOutcome(OutcomePanelHandler handler)
    {
        if (handler.Outcome == ChallengeOutcome.PLAYER_LOSS)
        {
            return;
        }
        if (InstancedMonoBehaviour<PlayerTeam>.Instance.GetCharacter("Nate").AdditionalAbilities.Contains("NATE_SUMMON_SHIELD"))
        {
            handler.OutcomeFlee.FadeIn();
            handler.OutcomeFlee.SetActive(true);
        }
        else
        {
            handler.OutcomeWin.FadeIn();
            handler.OutcomeWin.SetActive(true);
        }
        
    }

    /// <summary>
    /// On a flee, a scene object named "BlobManFleeComicEvent" must exist so its event collection
    /// can be created. The standard outcome handling then runs for every outcome.
    /// </summary>
    private void BlobManOutcome(OutcomePanelHandler handler)
    {
        if (handler.Outcome == ChallengeOutcome.PLAYER_FLEE)
        {
            GameObject.Find("BlobManFleeComicEvent").GetComponent<ComicPanelEventCollection>().Create();
        }
        handler.HandleOutcome(handler.Outcome, false);
    }

    /// <summary>
    /// Saves, hides the menu buttons and stores stage 3 for chapter one. The scene change waits for
    /// the end of the frame in LoadPart2Actually.
    /// </summary>
    private void LoadPart2_2()
    {
        System.GC.Collect();
        SaveLevelData();
        InstancedMonoBehaviour<GameMenu>.Instance.ButtonsDisplayed = false;
        P31Prefs.setInt("STAGE_" + ChapterSelectionMenuHandler.Chapters.ONE, 3);

        StartCoroutine(LoadPart2Actually());


    }

    private IEnumerator LoadPart2Actually()
    {
        Debug.Log("STarting to load part 2");
        yield return new WaitForEndOfFrame();
        LoadNextLevel.LoadLevel("Chapter1Part2_2");
    }

    /// <summary>
    /// Stores stage 4 and marks chapter 1 completed. It then deletes the waypoint key, so a later
    /// visit reads the default -1 and resumes at no save spot.
    /// </summary>
    public void Part2_2Completed()
    {
        InstancedMonoBehaviour<GameMenu>.Instance.ButtonsDisplayed = false;
        System.GC.Collect();
        SaveLevelData();

        P31Prefs.setInt("STAGE_" + ChapterSelectionMenuHandler.Chapters.ONE, 4);
        P31Prefs.setInt("CompletedChapter", 1);
        Quest.ChainProgress.ChapterCompleted(1);
        
        PlayerPrefs.DeleteKey(_comicWaypointSaveKey);
        Application.LoadLevel("ChapterSelectionMenu");
    }

    private void LeaveThroughGrate(DialogSystem t)
    {
        Debug.Log("leave through grate dialog");
        InstancedMonoBehaviour<ComicInputHandler>.Instance.AdventureMoveToPoint(LastAdventurePointMoveTo);
    }
}
