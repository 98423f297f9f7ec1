/*
 * Restores saved scene state on start. Finishing saves with SaveID 4 and loads Chapter2_Scene4,
 * while skipping loads that scene without saving.
 */
using UnityEngine;

public class LevelScript_Chapter2_Scene3_1 : LevelScript
{
    public static readonly int SaveID = 4;

    private void Start()
    {
        DoSceneLoad();
    }

    protected override void SkipToNextScene()
    {
        LoadNextLevel.LoadLevel("Chapter2_Scene4");
    }

    private void LoadNextPart()
    {
        DoSceneSave();
        P31Prefs.setInt("STAGE_" + ChapterSelectionMenuHandler.Chapters.TWO, SaveID);
        LoadNextLevel.LoadLevel("Chapter2_Scene4");
    }
}
