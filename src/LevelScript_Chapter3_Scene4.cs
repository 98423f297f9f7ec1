/*
 * Finishes Chapter 3. LoadNextPart saves the scene, forces a garbage collection and reports
 * chapter 3 as completed for chain progress. It then stores stage 4, sets CompletedChapter to 4
 * and returns to the chapter selection menu.
 */
using System;
using UnityEngine;


public class LevelScript_Chapter3_Scene4 : LevelScript
{
	public Challenge MyaJoinsChallenge;
	public static readonly int SaveID = 4;

	void Start()
	{
        DoSceneLoad();
	}

    protected override void SkipToNextScene()
    {
        LoadNextLevel.LoadLevel( "Chapter3_Scene_1" );
    }

	public void LoadNextPart()
	{	
        DoSceneSave();

        // Trigger C3 complete for chain progress
        System.GC.Collect();
        Quest.ChainProgress.ChapterCompleted( 3 );
        
        P31Prefs.setInt( "STAGE_" + ChapterSelectionMenuHandler.Chapters.THREE, SaveID );
		
        P31Prefs.setInt( "CompletedChapter", 4 );
		Application.LoadLevel( "ChapterSelectionMenu" );
	}
}
