/*
 * Plays a tap-gesture hint: a finger image presses down, a label shakes in, and burst images fly
 * outward, and then everything fades and the object deactivates. The authored positions of all
 * pieces are captured on the first show and restored at the start of each show, so every play
 * starts from the same layout. IsShowingTap is true while a show runs. Hide clears the pieces
 * instantly and deactivates the object, while FadeOut only fades them over 0.2 s.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TapFinger : MonoBehaviour
{
	public Image[] Pows;

	public Image Finger;

	public Text TapText;

	public bool IsShowingTap;

	private bool _startingPositionsSet;

	private Vector2[] PowsStartPositions;

	private Vector2 FingerStartPosition;

	private Vector2 TapTextStartPosition;

	private void SetStartingPositions()
	{
		this.FingerStartPosition = this.Finger.rectTransform.anchoredPosition;
		// Sized from Pows at the first capture; Reset indexes both arrays together, so Pows must
		// keep this length afterwards.
		this.PowsStartPositions = new Vector2[this.Pows.Length];
		for (int i = 0; i < this.PowsStartPositions.Length; i++)
		{
			this.PowsStartPositions[i] = this.Pows[i].rectTransform.anchoredPosition;
		}
		this.TapTextStartPosition = this.TapText.rectTransform.anchoredPosition;
		this._startingPositionsSet = true;
	}

	public void Hide()
	{
		foreach (Image image in this.Pows)
		{
			image.CrossFadeAlpha(0f, 0f, false);
		}
		this.Finger.CrossFadeAlpha(0f, 0f, false);
		this.TapText.CrossFadeAlpha(0f, 0f, false);
		base.gameObject.SetActive(false);
	}

	public void FadeOut()
	{
		foreach (Image image in this.Pows)
		{
			image.CrossFadeAlpha(0f, 0.2f, false);
		}
		this.Finger.CrossFadeAlpha(0f, 0.2f, false);
		this.TapText.CrossFadeAlpha(0f, 0.2f, false);
	}

	private void Reset()
	{
		if (!this._startingPositionsSet)
		{
			this.SetStartingPositions();
		}
		this.Finger.rectTransform.anchoredPosition = this.FingerStartPosition;
		for (int i = 0; i < this.PowsStartPositions.Length; i++)
		{
			this.Pows[i].rectTransform.anchoredPosition = this.PowsStartPositions[i];
		}
		this.TapText.rectTransform.anchoredPosition = this.TapTextStartPosition;
	}

	public IEnumerator ShowTapCoroutine()
	{
		base.gameObject.SetActive(true);
		// Shows at the object's current position, so callers place it first, for example with
		// UIHelper.
		yield return base.StartCoroutine(this.ShowTapCoroutine(base.GetComponent<RectTransform>().anchoredPosition));
		yield break;
	}

	public IEnumerator ShowTapCoroutine(Vector2 position)
	{
		this.Reset();
		this.IsShowingTap = true;
		base.gameObject.SetActive(true);
		// This must follow the SetActive(true) above, because StartCoroutineIfActive skips the
		// animations while the object is inactive.
		base.GetComponent<RectTransform>().anchoredPosition = position;
		this.Finger.CrossFadeAlpha(1f, 0.1f, false);
		// Shrinks the finger to 0.9 scale over 0.1 s; after 0.2 s it grows back to 1, which reads
		// as a press.
		this.StartCoroutineIfActive(UIHelper.ChangeScaleCoroutine(this.Finger.rectTransform, 0.9f, 0.1f));
		yield return new WaitForSeconds(0.2f);
		this.TapText.CrossFadeAlpha(1f, 0.1f, false);
		this.StartCoroutineIfActive(UIHelper.ChangeScaleCoroutine(this.Finger.rectTransform, 1f, 0.2f));
		this.StartCoroutineIfActive(UIHelper.ShakeCoroutine(this.TapText.rectTransform, 0.5f, 1f));
		foreach (Image pow in this.Pows)
		{
			pow.CrossFadeAlpha(1f, 0.1f, false);
			// Converts the image's z rotation to radians (the constant is pi/180) and moves the
			// image 20 units against that facing; a burst at 0 degrees moves 20 left, and one at
			// 90 degrees moves 20 down.
			float angRadians = 0.0174532924f * pow.rectTransform.rotation.eulerAngles.z;
			Vector2 direction = new Vector2(Mathf.Cos(angRadians), Mathf.Sin(angRadians));
			Vector2 toPosition = pow.rectTransform.anchoredPosition + 20f * -direction;
			this.StartCoroutineIfActive(UIHelper.MoveToCoroutine(pow.rectTransform, toPosition, 0.3f, -1f, 0.2f));
		}
		Debug.Log("Pows Moved");
		// The whole show lasts about 0.2 + 0.5 + 0.2 s before the object deactivates.
		yield return new WaitForSeconds(0.5f);
		foreach (Image pow2 in this.Pows)
		{
			pow2.CrossFadeAlpha(0f, 0.1f, false);
		}
		this.Finger.CrossFadeAlpha(0f, 0.1f, false);
		this.TapText.CrossFadeAlpha(0f, 0.1f, false);
		yield return new WaitForSeconds(0.2f);
		Debug.Log("Stopping tapping ");
		this.IsShowingTap = false;
		// Deactivating the object ends any animation coroutines still running on it.
		base.gameObject.SetActive(false);
		yield break;
	}

	private Coroutine StartCoroutineIfActive(IEnumerator coroutine)
	{
		if (base.gameObject.activeSelf)
		{
			return base.StartCoroutine(coroutine);
		}
		return null;
	}
}
