/*
 * Runs the Chapter 4 daytime adventure scene. It loads barricade IDs and each BarricadeHandler
 * before restoring the scene's save state. After each challenge's post-cleared screen it saves
 * level data and scene state. Saving stores the Chapter 4 stage as SaveID + 1.
 */
using UnityEngine;


public class LevelScript_Chapter4_AdventureMode_Day : LevelScript
{
    public SceneSaveState SceneSaveState;

	public static readonly int SaveID = 7;

	public void Start()
	{
        DoSceneLoad();
		InstancedMonoBehaviour<ChallengeObserver>.Instance.EndedPostClearedScreen +=  SaveScene;
	}

	void SaveScene(Challenge c, ChallengeOutcome co)
	{
        SaveLevelData();
        this.SceneSaveState.SaveState();
	}

    void OnDisable() 
    {
        
	}
		
	void nextScene()
	{
        DoSceneSave();

        LoadNextLevel.LoadLevel( "ChapterX_Scene_1_5" );
		
	}

    /// <summary>
    /// Hides the base method rather than overriding it, so a call made through a LevelScript
    /// reference reaches the base version. Barricade IDs are loaded before each handler loads and
    /// initialises, and scene state is restored last.
    /// </summary>
    public void DoSceneLoad()
    {
        base.DoSceneLoad();

        BarricadeHandler.LoadIDsOfInstantiatedBarricades();

        BarricadeHandler[] barricadeHandlers = FindObjectsOfType<BarricadeHandler>();

        foreach ( BarricadeHandler b in barricadeHandlers )
        {
            b.loadBarricade();
            b.init();
        }

        this.SceneSaveState.LoadState();
    }

    protected override void SkipToNextScene()
    {
        Application.LoadLevel( "ChapterX_Scene_1_4" );
    }

    public void DoSceneSave()
    {
        base.DoSceneSave();
        // Stores 8 for this scene (SaveID 7 plus one).
        P31Prefs.setInt( "STAGE_" + ChapterSelectionMenuHandler.Chapters.FOUR, SaveID + 1 );
    }
	
	
}
