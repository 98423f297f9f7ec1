/*
 * Starts Chapter 4 by loading the scene, then auto-advances the comic one waypoint after 0.75
 * seconds with comic movement locked meanwhile. LoadScene2 saves the scene, stores stage 1 for
 * Chapter 4 and loads Chapter4_Scene_1_2.
 */
using UnityEngine;
using System.Collections;

public class LevelScript_Chapter4_Scene1 : LevelScript
{
	public static readonly int SaveID = 1;
	private IEnumerator Start()
	{
        DoSceneLoad();
		InstancedMonoBehaviour<ComicInputHandler>.Instance.Lock(ComicInputHandler.LockType.COMIC_MOVEMENT);
        yield return new WaitForSeconds( 0.75f );
        InstancedMonoBehaviour<ComicInputHandler>.Instance.MoveToNextPoint( true );
		InstancedMonoBehaviour<ComicInputHandler>.Instance.Unlock(ComicInputHandler.LockType.COMIC_MOVEMENT);
	}

	public void LoadScene2()
	{
        DoSceneSave();

        P31Prefs.setInt( "STAGE_" + ChapterSelectionMenuHandler.Chapters.FOUR, SaveID );
		Debug.Log(P31Prefs.getInt("STAGE_" + ChapterSelectionMenuHandler.Chapters.FOUR));
        Application.LoadLevel( "Chapter4_Scene_1_2" );
	}
}
