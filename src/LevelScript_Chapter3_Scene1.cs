/*
 * Runs Chapter 3 scene 1: on start it loads the scene and calls LevelUp(13) on Mya. LoadScene2
 * saves the scene and stores stage 1 before loading scene 2, and UpdateComicStats copies Mya's
 * combat totals and max hitpoints into the assigned labels.
 */
using UnityEngine;


public class LevelScript_Chapter3_Scene1 : LevelScript
{
	public UIStarLabel ComicStarsStrengthMya;
	public UIStarLabel ComicStarsSpeedMya;
	public UIStarLabel ComicStarsIntelligenceMya;
	public UILabel HitpointsLabelMya;

	public static readonly int SaveID = 1;

	void Start()
	{
        DoSceneLoad();
		InstancedMonoBehaviour<PlayerTeam>.Instance.Mya.LevelUp(13);
	}

    protected override void SkipToNextScene()
    {
        LoadNextLevel.LoadLevel( "Chapter3_Scene_2" );
    }

	public void LoadScene2()
	{
        DoSceneSave();
        P31Prefs.setInt( "STAGE_" + ChapterSelectionMenuHandler.Chapters.THREE, SaveID );
        Debug.Log(P31Prefs.getInt("STAGE_" + ChapterSelectionMenuHandler.Chapters.THREE));

		LoadNextLevel.LoadLevel("Chapter3_Scene_2");
	}

	public void UpdateComicStats()
	{
		// Only the strength label is checked; the speed, intelligence and hitpoint labels are used
		// as if they are assigned whenever it is.
		if( ComicStarsStrengthMya != null )
		{
			PlayerCharacter Mya = InstancedMonoBehaviour<PlayerTeam>.Instance.GetCharacter("Mya");
			ComicStarsStrengthMya.SetValue( Mya.CombatChallengeData.TotalStrength );
			ComicStarsSpeedMya.SetValue( Mya.CombatChallengeData.TotalSpeed );
			ComicStarsIntelligenceMya.SetValue( Mya.CombatChallengeData.TotalIntellect );
			HitpointsLabelMya.text = Mya.MaxHitpoints.ToString();
		}
	}
}
