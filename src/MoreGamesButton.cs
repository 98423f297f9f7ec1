/*
 * Click handler that only logs a message when pressed.
 */
using UnityEngine;

public class MoreGamesButton : MonoBehaviour
{
	public void OnClick()
	{
		Debug.Log("Showing more games");
	}
}
