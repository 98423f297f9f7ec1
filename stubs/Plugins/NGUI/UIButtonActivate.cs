// Replacement for the NGUI UI library's UIButtonActivate, written from the game's callers: on click, sets the target active.
using UnityEngine;

public class UIButtonActivate : MonoBehaviour
{
	public GameObject target;
	public bool state = true;

	protected void OnClick() { if (target != null) NGUITools.SetActive(target, state); }
}
