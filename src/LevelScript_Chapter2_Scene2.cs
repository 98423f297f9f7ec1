/*
 * Level script for the second chapter-two scene; Start blocks comic movement for 0.75 seconds,
 * advances one point, then unlocks it.
 */
using UnityEngine;
using System.Collections;

public class LevelScript_Chapter2_Scene2 : LevelScript
{
	public static readonly int SaveID = 2;
	
	// Use this for initialization
	IEnumerator Start ()
	{
		DoSceneLoad();
	 
		InstancedMonoBehaviour<ComicInputHandler>.Instance.Lock(ComicInputHandler.LockType.COMIC_MOVEMENT);
		
		yield return new WaitForSeconds(0.75f);
		InstancedMonoBehaviour<ComicInputHandler>.Instance.MoveToNextPoint(true);
		InstancedMonoBehaviour<ComicInputHandler>.Instance.Unlock(ComicInputHandler.LockType.COMIC_MOVEMENT);
	}
	
	protected override void SkipToNextScene()
	{
		// Skipping reaches the same scene as LoadAdventureMode, but without saving or updating the
		// stage.
		LoadNextLevel.LoadLevel("Chapter2_Scene2-1_AdvMode");
	}

	// chapter 2, level 2 to ADVENTURE MODE
	void LoadAdventureMode()
	{
		DoSceneSave();
		
		Debug.Log("Setting stage to STAGE_" + ChapterSelectionMenuHandler.Chapters.TWO + " " + SaveID);
		// Records SaveID 2 as chapter two's stage, after DoSceneSave, before loading adventure
		// mode.
		P31Prefs.setInt("STAGE_" + ChapterSelectionMenuHandler.Chapters.TWO, SaveID);
		LoadNextLevel.LoadLevel("Chapter2_Scene2-1_AdvMode");
	}
}
