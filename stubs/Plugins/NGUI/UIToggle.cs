// Replacement for the NGUI UI library's UIToggle, written from the game's callers: a checkbox value flipped on click,
// with the static current toggle (the one last pressed or changed).
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	public static UIToggle current;

	public bool startsActive;
	bool mIsActive;
	bool mStarted;

	public bool value
	{
		get { return mStarted ? mIsActive : startsActive; }
		set { if (!mStarted) startsActive = value; else if (mIsActive != value) { mIsActive = value; current = this; } }
	}

	protected void Start() { if (!mStarted) { mStarted = true; mIsActive = startsActive; } }

	protected void OnPress(bool isPressed) { if (isPressed) current = this; }

	protected void OnClick()
	{
		if (!enabled) return;
		Start();
		value = !value;
	}
}
