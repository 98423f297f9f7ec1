/*
 * Reloads the currently loaded scene when clicked.
 */
using UnityEngine;

public class RestartLevelButton : MonoBehaviour 
{
	void OnClick()
	{
		Application.LoadLevel(Application.loadedLevel);
	}
}
