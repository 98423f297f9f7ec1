/*
 * Restores saved scene state, then keeps comic movement locked for 0.75 seconds before it advances
 * to the next comic point and unlocks movement.
 */
using UnityEngine;
using System.Collections;

public class LevelScript_Chapter2_Scene3 : LevelScript
{
    public static readonly int SaveID = 3;

    private IEnumerator Start()
    {
        DoSceneLoad();
        InstancedMonoBehaviour<ComicInputHandler>.Instance.Lock(ComicInputHandler.LockType.COMIC_MOVEMENT);

        yield return new WaitForSeconds(0.75f);

        InstancedMonoBehaviour<ComicInputHandler>.Instance.MoveToNextPoint(true);
        InstancedMonoBehaviour<ComicInputHandler>.Instance.Unlock(ComicInputHandler.LockType.COMIC_MOVEMENT);
    }

    protected override void SkipToNextScene()
    {
        LoadNextLevel.LoadLevel("Chapter2_Scene4");
    }

    private void LoadNextPart()
    {
        DoSceneSave();
        // Stores SaveID under STAGE_TWO, since the enum value joins the string as its name.
        // Skipping loads the same next scene without saving.
        P31Prefs.setInt("STAGE_" + ChapterSelectionMenuHandler.Chapters.TWO, SaveID);
        LoadNextLevel.LoadLevel("Chapter2_Scene4");
    }
}
