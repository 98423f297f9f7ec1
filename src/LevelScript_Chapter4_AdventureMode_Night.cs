/*
 * Runs the Chapter 4 night adventure scene. Scrap, barricade count, barricade IDs and the two
 * sentry-unlock flags live in PlayerPrefs. The static LoadProgress, SaveProgress and ClearProgress
 * methods move these values between PlayerPrefs and the live objects. isConditionMet answers named
 * queries from dialog or triggers about Nate's traits, held quest items, unlocked sentries and the
 * barricade count. nextScene reports which supply paths were taken, saves every active barricade
 * and loads the next scene.
 */
using System;
using UnityEngine;
using System.Collections.Generic;


public class LevelScript_Chapter4_AdventureMode_Night : LevelScript, IGenericCondition
{

    public GameObject CityMapGUI;

    /// <summary>
    /// Set to true by LoadProgress; while it is true, later LoadProgress calls do nothing.
    /// </summary>
    public static bool HasProgressBeenLoaded; 
    
	public static readonly int SaveID = 5;

    
    #region static
    /// <summary>
    /// PlayerPrefs keys for the saved barricade count and scrap amount.
    /// </summary>
    private static string _barricadesPutPrefix = "BarricadesPut";
    private static string _scrapOwnedPrefix = "ScrapAmount";
    /// <summary>
    /// PlayerPrefs keys holding 1 or 0 for whether each sentry type is unlocked.
    /// </summary>
    public static string _offensiveSentriesUnlocked = "OffensiveSentriesUnlocked";
    public static string _defensiveSentriesUnlocked = "DefensiveSentriesUnlocked";
    #endregion

    /// <summary>
    /// The defaults are written first, and any pending clear runs before LoadProgress, so that
    /// progress is read from the cleared values.
    /// </summary>
    public void Start()
	{
        if (!PlayerPrefs.HasKey(_offensiveSentriesUnlocked)) 
            PlayerPrefs.SetInt(_offensiveSentriesUnlocked, 0);
        if (!PlayerPrefs.HasKey(_defensiveSentriesUnlocked))
            PlayerPrefs.SetInt(_defensiveSentriesUnlocked, 0);

		// The key is the loaded scene's name followed by _clear_save. Only its presence matters,
		// not its value, and it is deleted right after clearing, so each request clears once.
		var clear_save_key_valuename = Application.loadedLevelName+"_clear_save";
		if (PlayerPrefs.HasKey(clear_save_key_valuename))
		{
			ClearProgress();
			PlayerPrefs.DeleteKey(clear_save_key_valuename);
		}
        LoadProgress();
        DoSceneLoad();
    }

    void OnDisable() 
    {
        
	}

	void nextScene()
	{
        string paths_used = string.Empty;
        // The water gallon maps to Defensive and the gas can to Offensive. Holding both gives
        // Both, and holding neither gives None.
        if ( hasNamedQuestItem( "C4_night_Water_Gallon" ) && hasNamedQuestItem( "C4_night_Gas_Can" ) )
        {
            paths_used = "Both";
        }
        else if ( hasNamedQuestItem( "C4_night_Water_Gallon" ) )
        {
            paths_used = "Defensive";
        }
        else if ( hasNamedQuestItem( "C4_night_Gas_Can" ) )
        {
            paths_used = "Offensive";
        }
        else
        {
            paths_used = "None";
        }

        // Sent before saving and loading, with the current barricade count and the path label.
        UnityAnalyticsWrapper.CustomEvent( "BarricadesBuilt", new Dictionary<string, object>()
        { 
            { "BuiltCount", BarricadeHandler.BarricadeCount }, 
            { "TypesUnlocked", paths_used },
        } );
        
		Debug.Log("nextscene");
        DoSceneSave();
        LoadNextLevel.LoadLevel( "ChapterX_Scene_1_4" );
		
	}

    public void DoSceneSave()
    {
        base.DoSceneSave();
        // Stores 6 for this scene (SaveID 5 plus one).
        P31Prefs.setInt( "STAGE_" + ChapterSelectionMenuHandler.Chapters.FOUR, SaveID + 1 );

        var barricadeHandlers = FindObjectsOfType<BarricadeHandler>();

        foreach ( var item in barricadeHandlers )
        {
            // Only handlers whose object is active both itself and in the hierarchy save their
            // barricade; the others only log their barricade id.
            if ( item.gameObject.activeSelf && item.gameObject.activeInHierarchy )
            {
                item.saveBarricade();
            }
            else
            {
                Debug.LogWarning("barricade handler with barricade id="+item.barricade.id+" was not active - No saving values for daytime");
            }
        }
	}

    public void TutorialFinished( string entryID )
    {
        Debug.Log("TutorialFinished entryID=" + entryID);

    }

    protected override void SkipToNextScene()
    {
        Application.LoadLevel( "ChapterX_Scene_1_5" );
    }

    public void moveToDayScene()
    {
        nextScene();
    }
    public void mechanicTalk()
    {
        // Unlocks each sentry type once its quest item is held. Nothing here locks a type again.
        if (!BarricadeHandler.isDefensiveSentryUnlocked() && hasNamedQuestItem("C4_night_Water_Gallon"))
            BarricadeHandler.setDefensiveSentryUnlocked(true);

        if (!BarricadeHandler.isOffensiveSentryUnlocked() && hasNamedQuestItem("C4_night_Gas_Can"))
            BarricadeHandler.setOffensiveSentryUnlocked(true);

        Debug.Log("LevelScript.mechanicTalk() was called .. OffUnlocked=" + BarricadeHandler.isOffensiveSentryUnlocked() + ", DefUnlocked=" + BarricadeHandler.isDefensiveSentryUnlocked());
    }

    private bool hasNamedQuestItem( string  questItemID )
    {
        foreach(NamedQuestItem item in InstancedMonoBehaviour<PlayerInventory>.Instance.questItems)
        {
            // The match ignores case, so an inventory item named C4_NIGHT_PADDLE still matches
            // C4_night_Paddle. An empty inventory yields false.
            if ( item.name.ToLower().Equals( questItemID, StringComparison.OrdinalIgnoreCase ))
            {
                return true;
            }
        }
        return false;
    }

	/// <summary>
	/// Identifiers are compared without regard to case. Any identifier not listed here, including
	/// the empty default, returns false.
	/// </summary>
	public bool isConditionMet(string optionalIdentifier = "")
	{

        if (optionalIdentifier.Equals("isNatePacifist", StringComparison.OrdinalIgnoreCase))
        {
            // A tie between PACIFIST and WARRIOR points counts as not pacifist, because the
            // comparison is strictly greater.
            bool isPacifist = InstancedMonoBehaviour<PlayerTeam>.Instance.GetCharacter("Nate").GetTraitPoints(Trait.TraitType.PACIFIST) >
                  InstancedMonoBehaviour<PlayerTeam>.Instance.GetCharacter("Nate").GetTraitPoints(Trait.TraitType.WARRIOR);
            return isPacifist;
        }

        if (optionalIdentifier.Equals("hasBothOilAndWater", StringComparison.OrdinalIgnoreCase))
        {
            // Reads the sentry unlock flags rather than the inventory, so it reflects mechanicTalk
            // or loaded progress, not just the items held.
            return BarricadeHandler.isOffensiveSentryUnlocked() && BarricadeHandler.isDefensiveSentryUnlocked();
        }

        if (optionalIdentifier.Equals("hasNeitherOilNorWater", StringComparison.OrdinalIgnoreCase))
        {
            var hasOil = hasNamedQuestItem("C4_night_Gas_Can");
            var hasWater = hasNamedQuestItem("C4_night_Water_Gallon");
            return !hasOil && !hasWater;
        }

        if (optionalIdentifier.Equals("hasOnlyOil", StringComparison.OrdinalIgnoreCase))
        {
            var hasOil = hasNamedQuestItem("C4_night_Gas_Can");
            var hasWater = hasNamedQuestItem("C4_night_Water_Gallon");
            return hasOil && !hasWater;
        }

        if (optionalIdentifier.Equals("hasOnlyWater", StringComparison.OrdinalIgnoreCase))
        {
            var hasOil = hasNamedQuestItem("C4_night_Gas_Can");
            var hasWater = hasNamedQuestItem("C4_night_Water_Gallon");
            return hasWater && !hasOil;
        }

            if (optionalIdentifier.Equals("isMoveToNextSceneAllowed", StringComparison.OrdinalIgnoreCase))
        {
            Debug.Log( BarricadeHandler.BarricadeCount + " barricades placed" );
            // Leaving requires at least three barricades: with 2 placed this returns false, with 3
            // it returns true.
            return BarricadeHandler.BarricadeCount >= 3;
        }

           
        if (optionalIdentifier.Equals("hasPaddle", StringComparison.OrdinalIgnoreCase))
            return hasNamedQuestItem("C4_night_Paddle");

            
            return false;
		
	}
    public void cityMapOpen()
    {
        CityMapGUI.SetActive(true);
    }
    /// <summary>
    /// Stores whether the dialog was shown at the previous cityMapClose call.
    /// </summary>
    bool lastDiaIsShownUGLYHACK = false;
    public void cityMapClose()
    {
        // The map closes only if no dialog is shown now and none was shown at the previous call.
        // For example, a dialog shown at call 1 blocks it and sets the flag; at call 2 the dialog
        // is gone but the flag still blocks it and is cleared; call 3 closes the map.
        if (!lastDiaIsShownUGLYHACK && !InstancedMonoBehaviour<DialogSystem>.Instance.IsShown)
        { 
            CityMapGUI.SetActive(false);
        }
        lastDiaIsShownUGLYHACK = InstancedMonoBehaviour<DialogSystem>.Instance.IsShown;
    }

    /// <summary>
    /// Writes inventory level data, scene state, scrap, the barricade IDs and count, and both
    /// sentry flags as 1 or 0.
    /// </summary>
    static public void SaveProgress()
    {
        Debug.Log("Saving Level 4 progress");
        InstancedMonoBehaviour<PlayerInventory>.Instance.SaveLevelData();
        InstancedMonoBehaviour<SceneSaveState>.Instance.SaveState();

        PlayerPrefs.SetInt(_scrapOwnedPrefix, InstancedMonoBehaviour<Scrap>.Instance.scrapAmount);
        BarricadeHandler.SaveIDsOfInstantiatedBarricades();
        PlayerPrefs.SetInt(_barricadesPutPrefix, BarricadeHandler.BarricadeCount);

        PlayerPrefs.SetInt(_offensiveSentriesUnlocked, BarricadeHandler.isOffensiveSentryUnlocked() ? 1 : 0);
        PlayerPrefs.SetInt(_defensiveSentriesUnlocked, BarricadeHandler.isDefensiveSentryUnlocked() ? 1 : 0);
    }

    static public void LoadProgress()
    {
        // Runs once while HasProgressBeenLoaded stays true, even if Start calls it again in a
        // later visit.
        if (HasProgressBeenLoaded == false)
        {
            BarricadeHandler.setDefensiveSentryUnlocked(PlayerPrefs.GetInt(_defensiveSentriesUnlocked) == 1);
            BarricadeHandler.setOffensiveSentryUnlocked(PlayerPrefs.GetInt(_offensiveSentriesUnlocked) == 1);

            InstancedMonoBehaviour<Scrap>.Instance.scrapAmount = PlayerPrefs.GetInt(_scrapOwnedPrefix);
            // The scrap label's parent is shown only when the restored amount is positive,
            // deferred through LAHelpers.ExecuteIn with argument 1.
            if (InstancedMonoBehaviour<Scrap>.Instance.scrapAmount > 0)
                LAHelpers.ExecuteIn(1, () => InstancedMonoBehaviour<Scrap>.Instance.ScrapLabel.transform.parent.gameObject.SetActive(true));

            BarricadeHandler.BarricadeCount = PlayerPrefs.GetInt(_barricadesPutPrefix);
            BarricadeHandler.LoadIDsOfInstantiatedBarricades();

            HasProgressBeenLoaded = true;
        }
    }

    /// <summary>
    /// Clearing the scene's save state also wipes this chapter's night progress.
    /// </summary>
    protected override void ClearSceneSaveStateData()
    {
        base.ClearSceneSaveStateData();

        ClearProgress();
    }
    /// <summary>
    /// Deletes the scrap and count keys, clears the barricade IDs and removes the four night quest
    /// items.
    /// </summary>
    static public void ClearProgress()
    {
        Debug.Log("Clearing progress");
        PlayerPrefs.DeleteKey(_scrapOwnedPrefix);

        // The count is reset to zero and the stored key is deleted.
        BarricadeHandler.BarricadeCount = 0;
        PlayerPrefs.DeleteKey(_barricadesPutPrefix);

        BarricadeHandler.ClearIDsOfInstantiatedBarricades();

        InstancedMonoBehaviour<PlayerInventory>.Instance.RemoveQuestItem("C4_night_Gas_Can");
        InstancedMonoBehaviour<PlayerInventory>.Instance.RemoveQuestItem("C4_night_Water_Gallon");
        InstancedMonoBehaviour<PlayerInventory>.Instance.RemoveQuestItem("C4_night_maracas");
        InstancedMonoBehaviour<PlayerInventory>.Instance.RemoveQuestItem("C4_night_Paddle");

        // The sentry flags are set to 0 rather than deleted, so later reads find the keys present
        // and locked.
        PlayerPrefs.SetInt(_offensiveSentriesUnlocked, 0);
        PlayerPrefs.SetInt(_defensiveSentriesUnlocked, 0);

    }
    
}
