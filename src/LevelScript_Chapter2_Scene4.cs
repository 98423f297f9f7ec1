/*
 * Restores saved scene state on start. Finishing saves and records stage 5 before it loads
 * Chapter2_Scene5, while skipping loads that scene directly.
 */
using UnityEngine;

public class LevelScript_Chapter2_Scene4 : LevelScript
{
    public static readonly int SaveID = 5;

    private void Start()
    {
        DoSceneLoad();
    }

    void OnGUI()
    {
    }

    protected override void SkipToNextScene()
    {
        LoadNextLevel.LoadLevel("Chapter2_Scene5");
    }

    private void LoadNextPart()
    {
        DoSceneSave();
        P31Prefs.setInt("STAGE_" + ChapterSelectionMenuHandler.Chapters.TWO, SaveID);
        LoadNextLevel.LoadLevel("Chapter2_Scene5");
    }
}
