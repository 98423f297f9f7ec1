/*
 * Loads scenes through a transition scene. The static LoadLevel stores the target name in a static
 * field that survives the scene change, sends an analytics event and loads "EmptyTransitionScene".
 * A LoadNextLevel instance's Start then unloads unused assets, waits 0.5 s and loads the stored
 * scene asynchronously.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class LoadNextLevel : MonoBehaviour
{
	public GameObject RunningNate;
	public GameObject RightRunningBorder;
	public GameObject LeftRunningBorder;

	/// <summary>
	/// Set once the asynchronous load finishes; MoveNate runs until then.
	/// </summary>
	private bool _doneLoading = false;

	static String nextLevelScene = String.Empty;

	private IEnumerator Start() {
		Resources.UnloadUnusedAssets ();

		yield return new WaitForSeconds(0.5f);

		StartCoroutine(LoadLevel());
	}

	private IEnumerator LoadLevel() {
		AsyncOperation asynch = Application.LoadLevelAsync(nextLevelScene);
		yield return asynch;

		 _doneLoading = true;

		Debug.Log("Load done");
	}

	/// <summary>
	/// Each frame moves RunningNate toward the right border at 2 units per second and turns it to
	/// 90 degrees once it is within 0.5 units.
	/// </summary>
	private IEnumerator MoveNate() {
		Boolean moveRight = true;
		while (!_doneLoading) {
			if(moveRight) {
				RunningNate.transform.position = Vector3.MoveTowards(RunningNate.transform.position, RightRunningBorder.transform.position, Time.deltaTime * 2);
				if(Vector3.Distance(RunningNate.transform.position, RightRunningBorder.transform.position) < 0.5f) {
					RunningNate.transform.rotation = Quaternion.Euler(new Vector3(0, 90, 0));
				}
			} else {
				RunningNate.transform.position = Vector3.MoveTowards(RunningNate.transform.position, LeftRunningBorder.transform.position, Time.deltaTime * 2);
				if(Vector3.Distance(RunningNate.transform.position, LeftRunningBorder.transform.position) < 0.5f) {
					RunningNate.transform.rotation = Quaternion.Euler(new Vector3(0, 270, 0));
				}
				moveRight = false;
			}
			yield return new WaitForEndOfFrame();
		}
	}

	public static void LoadLevel(String sceneName) {
		nextLevelScene = sceneName;

		// An empty name means returning to "ChapterSelectionMenu" and logs a return event naming
		// the scene just played.
		if(nextLevelScene == String.Empty) {
			nextLevelScene = "ChapterSelectionMenu";
		
			var heroLevels = new Dictionary<string, object>();
			
			if(PlayerTeam.Instance.Nate != null) {
				heroLevels.Add("NateLevel", PlayerTeam.Instance.Nate.Level);
			}

			if(PlayerTeam.Instance.Tlob != null) {
				heroLevels.Add("TlobLevel", PlayerTeam.Instance.Tlob.Level);
			}

			if(PlayerTeam.Instance.Mya != null) {
				heroLevels.Add("MyaLevel", PlayerTeam.Instance.Mya.Level);
			}

			if(PlayerTeam.Instance.Ixvanix != null) {
				heroLevels.Add("IxvanixLevel", PlayerTeam.Instance.Ixvanix.Level);
			}
		
			UnityAnalyticsWrapper.CustomEvent("ReturnToChapterSelectionScreen",
				new Dictionary<string, object>() {
					{"PlayedScene", Application.loadedLevelName}
				});
		} else {
			// Only heroes that exist on the team are added to the level data.
			var heroLevels = new Dictionary<string, object>();

			if(PlayerTeam.Instance.Nate != null) {
				heroLevels.Add("NateLevel", PlayerTeam.Instance.Nate.Level);
			}
			
			if(PlayerTeam.Instance.Tlob != null) {
				heroLevels.Add("TlobLevel", PlayerTeam.Instance.Tlob.Level);
			}
			
			if(PlayerTeam.Instance.Mya != null) {
				heroLevels.Add("MyaLevel", PlayerTeam.Instance.Mya.Level);
			}
			
			if(PlayerTeam.Instance.Ixvanix != null) {
				heroLevels.Add("IxvanixLevel", PlayerTeam.Instance.Ixvanix.Level);
			}

			// No completion event is sent when leaving the chapter-selection menu itself.
			if(Application.loadedLevelName != "ChapterSelectionMenu") 
			{
				UnityAnalyticsWrapper.CustomEvent(Application.loadedLevelName + "_completed", heroLevels);
			}
		}

		Application.LoadLevel("EmptyTransitionScene");
	}
}
