/*
 * Runs Chapter 3 scene 2. Start is a coroutine that loads the scene, locks comic movement, waits
 * 0.75 seconds, then steps to the next waypoint and unlocks. LoadAdventureMode stores stage 2 and
 * saves before loading adventure mode. The two Learn methods each give Tlob a skill and queue a
 * localized message keyed by the same string as the skill id.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelScript_Chapter3_Scene2 : LevelScript
{
	public static readonly int SaveID = 2;
	
	private IEnumerator Start()
	{
		DoSceneLoad();
		// The lock keeps the player from moving the comic during the delay; it is released only
		// after the automatic move.
		InstancedMonoBehaviour<ComicInputHandler>.Instance.Lock(ComicInputHandler.LockType.COMIC_MOVEMENT);
        yield return new WaitForSeconds(0.75f);
        InstancedMonoBehaviour<ComicInputHandler>.Instance.MoveToNextPoint(true);
		InstancedMonoBehaviour<ComicInputHandler>.Instance.Unlock(ComicInputHandler.LockType.COMIC_MOVEMENT);
	}

    protected override void SkipToNextScene()
    {
        LoadNextLevel.LoadLevel( "Chapter3_Scene_3_AdvMode" );
    }

	private void LoadAdventureMode()
	{
        P31Prefs.setInt( "STAGE_" + ChapterSelectionMenuHandler.Chapters.THREE, SaveID );
        DoSceneSave();
        
		LoadNextLevel.LoadLevel( "Chapter3_Scene_3_AdvMode" );
	}

	public void LearnEmpathy()
	{
		// Add "Empathy" to the skills of Tlob
		InstancedMonoBehaviour<PlayerTeam>.Instance.GetCharacter("Tlob").AddAdditionalSkill("TLOB_EMPATHY");
		Debug.Log("Tlob learns Empathy");
		InstancedMonoBehaviour<InfoBox>.Instance.AddLocalizedMessageToQueue("TLOB_EMPATHY", false, 0.5f);
	}

	public void LearnGroundBurst()
	{
		// Add "Groundburst" to the skills of Tlob
		InstancedMonoBehaviour<PlayerTeam>.Instance.GetCharacter("Tlob").AddAdditionalSkill("TLOB_GROUND_BURST");
		Debug.Log("Tlob learns Ground Burst");
		InstancedMonoBehaviour<InfoBox>.Instance.AddLocalizedMessageToQueue("TLOB_GROUND_BURST", false, 0.5f);
	}
}
