/*
 * Stops the chapter-selection background coroutine, then loads the named scene through
 * LoadNextLevel.
 */
using UnityEngine;

public class ChapterSelectionMenuLevelScript : LevelScript
{
	public ChapterSelectionBackgrounds backgrounds;
	
	public void LoadLevel(string sceneName)
	{
		backgrounds.setStopCoroutine(true);
		LoadNextLevel.LoadLevel(sceneName);
	}
}
