// Stand-in for the in-game debug Console component (global namespace, as the game's LevelScript.cs names it): a plain component whose `show` flag the game toggles; it draws nothing.
using UnityEngine;

public class Console : MonoBehaviour
{
	/// <summary>Whether the debug output would be shown.</summary>
	public bool show;
}
