/*
 * Loads saved scene state on start, then listens for challenge starts. When a challenge starts
 * before initialization and the endurance tutorial has not been shown, it turns challenge input
 * off, turns it off again 0.2 s later, and opens that tutorial at 1.5 s. LoadScene2 saves the
 * scene, stores SaveID (1) under STAGE_THREE and loads Chapter3_Scene_2, the same scene
 * SkipToNextScene loads.
 */
using UnityEngine;

public class LevelScript_Template : LevelScript
{
	public static readonly int SaveID = 1;

	private void Start()
	{
		DoSceneLoad();

		InstancedMonoBehaviour<ChallengeObserver>.Instance.Started += Instance_Started;
	}

	private void Instance_Started(Challenge challenge, bool beforeInitialization)
	{
		if(!beforeInitialization) return;

		//checking tutorial availability
		if (InstancedMonoBehaviour<TutorialBox>.Instance.GetTutorialById("EnduranceTutorial").HasBeenShown)
		{
			return;
		}

		challenge.InputEnabled = false;

		LAHelpers.ExecuteIn(0.2f, delegate
		{
			challenge.InputEnabled = false;
		});

		LAHelpers.ExecuteIn(1.5f, delegate
		{
			InstancedMonoBehaviour<TutorialBox>.Instance.StartTutorialEntry("EnduranceTutorial");
		});
	}

	private void TutorialFinished(string id)
	{
		UpdatedCombatChallenge.ActiveChallenge.InputEnabled = true;
	}

	protected override void SkipToNextScene()
	{
		LoadNextLevel.LoadLevel("Chapter3_Scene_2");
	}

	public void LoadScene2()
	{
		this.DoSceneSave();
		P31Prefs.setInt("STAGE_" + ChapterSelectionMenuHandler.Chapters.THREE, LevelScript_Template.SaveID);
		Debug.Log(P31Prefs.getInt("STAGE_" + ChapterSelectionMenuHandler.Chapters.THREE));
		LoadNextLevel.LoadLevel("Chapter3_Scene_2");
	}
}
