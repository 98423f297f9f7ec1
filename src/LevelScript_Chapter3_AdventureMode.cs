/*
 * Runs the Chapter 3 adventure-mode scene. On start it loads the scene, moves the comic to its
 * next waypoint, and looks for a SceneSaveState. If one exists, it saves level data, scene state
 * and PlayerPrefs each time a challenge's post-cleared screen ends. LoadPart4 records stage 3,
 * resets the adventure-mode flags, valve conditions and scene state, then loads Chapter3_Scene_4.
 */
using UnityEngine;


public class LevelScript_Chapter3_AdventureMode : LevelScript
{
	public static readonly int SaveID = 3;

	private SceneSaveState _sceneSaveStateObject;

	void Start()
	{
        DoSceneLoad();
		
		InstancedMonoBehaviour<ComicInputHandler>.Instance.MoveToNextPoint( true );
		

		_sceneSaveStateObject = FindObjectOfType<SceneSaveState>();
		if(_sceneSaveStateObject!=null)
		{	
			// The handler is attached only when the save state was found, so
			// Instance_EndedPostClearedScreen can use _sceneSaveStateObject without a null check.
			InstancedMonoBehaviour<ChallengeObserver>.Instance.EndedPostClearedScreen += Instance_EndedPostClearedScreen;
		}
		else
		{
			Debug.Log("No scene save state object found in scene. Is this intentional?");
		}
	}

	void Instance_EndedPostClearedScreen (Challenge challenge, ChallengeOutcome outcome)
	{
		SaveLevelData();
		_sceneSaveStateObject.SaveState();
		PlayerPrefs.Save();
	}

	public void SaveState()
	{
		if(_sceneSaveStateObject!=null)
		{
			_sceneSaveStateObject.SaveState();
		}
	}

	void LoadPart4()
	{
        DoSceneSave();
        P31Prefs.setInt( "STAGE_" + ChapterSelectionMenuHandler.Chapters.THREE, SaveID );
		if(_sceneSaveStateObject!=null)
		{
			PlayerPrefs.SetInt("CH3_advMode_ComicEventPassed",0);
			PlayerPrefs.SetInt("CH3_advMode_bigDoorPlaying",0);
			PlayerPrefs.SetInt("CH3_advMode_ChrystalPrison",0);
			// Zeroes the saved valve count and each registered valve's flag, so the valves start
			// unused on the next visit.
			TriggerActionValvesConditions.ClearValveConditions();
			PlayerPrefs.Save();
			_sceneSaveStateObject.ClearState();
		}

		LoadNextLevel.LoadLevel("Chapter3_Scene_4");
	}
}
