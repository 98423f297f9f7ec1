/*
 * Drives a shrinking-ring tap prompt drawn over a pouch. SetScale shrinks the white ring from 4.8
 * to 0 as a percent runs from 0 to 1, and AreRingsAligned reports whether the ring is inside the 1
 * to 1.6 scale window. After a tap, one of the open-pouch coroutines cross-fades the closed pouch
 * into the open pouch while the shared QTEHandler info text counts up dots and then shows the
 * outcome. The tutorial variant waits with pauses that end early once the tutorial window is
 * closed. Reset restores scales, positions and alpha between rounds, and FadeOut and FadeOutThenIn
 * hide or bring back the rings and pouch.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class QTEPouchTapCircle : MonoBehaviour
{
	public Image YellowRing;

	public Image WhiteRing;

	public Image OpenPouch;

	public Image OpenPouchBack;

	public Image ClosedPouch;

	private Vector2 _closedPouchStartPosition;

	private bool _startPositionSet;

	public bool AreRingsAligned()
	{
		// Both bounds are exclusive. With SetScale's 4.8-to-0 lerp, scale 1.6 is reached at
		// percent 2/3 and scale 1 at about 0.79, so alignment holds for percent roughly 0.667 to
		// 0.792.
		return WhiteRing.rectTransform.localScale.x < 1.6f && WhiteRing.rectTransform.localScale.x > 1f;
	}

	public void SetScale(float percent)
	{
		// Vector3.Lerp clamps percent to 0..1, so out-of-range values hold the ring at 4.8 or 0.
		// For example, percent 0.5 gives scale 2.4.
		WhiteRing.rectTransform.localScale = Vector3.Lerp(Vector3.one * 4.8f, Vector3.zero, percent);
	}

	public IEnumerator PerformOpenPouchAnimation(bool itemWasStolen)
	{
		ClosedPouch.CrossFadeAlpha(0f, 0.5f, false);
		// Zero-duration fades make both open-pouch images transparent at once, so the 0.5 s fades
		// below start from invisible.
		OpenPouch.CrossFadeAlpha(0f, 0f, false);
		OpenPouchBack.CrossFadeAlpha(0f, 0f, false);
		// Reset deactivates OpenPouchBack, so it has to be switched on here before it can fade in.
		OpenPouchBack.gameObject.SetActive(true);
		OpenPouchBack.CrossFadeAlpha(1f, 0.5f, false);
		OpenPouch.CrossFadeAlpha(1f, 0.5f, false);
		InstancedMonoBehaviour<QTEHandler>.Instance.ShowInfoText(".", Color.white);
		// The dots take 0.5 + 0.5 + 1 = 2 s in total before the outcome text appears.
		yield return new WaitForSeconds(0.5f);
		InstancedMonoBehaviour<QTEHandler>.Instance.InfoText.text = "..";
		yield return new WaitForSeconds(0.5f);
		InstancedMonoBehaviour<QTEHandler>.Instance.InfoText.text = "...";
		yield return new WaitForSeconds(1f);
		if (itemWasStolen)
		{
			InstancedMonoBehaviour<QTEHandler>.Instance.ShowInfoText("Item Stolen!", Color.green);
		}
		else
		{
			InstancedMonoBehaviour<QTEHandler>.Instance.ShowInfoText("Pouch is empty", Color.red);
		}
		yield return new WaitForSeconds(1f);
		InstancedMonoBehaviour<QTEHandler>.Instance.InfoText.CrossFadeAlpha(0f, 0.2f, false);
		InstancedMonoBehaviour<QTEHandler>.Instance.InfoText.gameObject.SetActive(false);
	}

	public IEnumerator PerformOpenPouchAnimationTutorial(bool itemWasStolen)
	{
		ClosedPouch.CrossFadeAlpha(0f, 0.5f, false);
		OpenPouch.CrossFadeAlpha(0f, 0f, false);
		OpenPouchBack.CrossFadeAlpha(0f, 0f, false);
		OpenPouchBack.gameObject.SetActive(true);
		OpenPouchBack.CrossFadeAlpha(1f, 0.5f, false);
		OpenPouch.CrossFadeAlpha(1f, 0.5f, false);
		InstancedMonoBehaviour<QTEHandler>.Instance.ShowInfoText(".", Color.white);
		// Each pause ends early once the tutorial window reports closed, so closing it runs the
		// rest of the sequence within a few frames.
		yield return StartCoroutine(CoroutineTutorialPause(0.5f));
		InstancedMonoBehaviour<QTEHandler>.Instance.InfoText.text = "..";
		yield return StartCoroutine(CoroutineTutorialPause(0.5f));
		InstancedMonoBehaviour<QTEHandler>.Instance.InfoText.text = "...";
		yield return StartCoroutine(CoroutineTutorialPause(1f));
		if (itemWasStolen)
		{
			InstancedMonoBehaviour<QTEHandler>.Instance.ShowInfoText("Item Stolen!", Color.green);
		}
		else
		{
			InstancedMonoBehaviour<QTEHandler>.Instance.ShowInfoText("Pouch is empty", Color.red);
		}
		yield return StartCoroutine(CoroutineTutorialPause(1f));
		InstancedMonoBehaviour<QTEHandler>.Instance.InfoText.CrossFadeAlpha(0f, 0.2f, false);
		InstancedMonoBehaviour<QTEHandler>.Instance.InfoText.gameObject.SetActive(false);
	}

	/// <summary>
	/// Elapsed time is added only after each end-of-frame wait, and the closed check runs first. A
	/// close therefore ends the pause on the next frame without adding that frame's time.
	/// </summary>
	private IEnumerator CoroutineTutorialPause(float time)
	{
		float timer = 0f;
		while (timer < time)
		{
			yield return new WaitForEndOfFrame();
			if (InstancedMonoBehaviour<QTEHandler>.Instance.TutorialWindow.hasBeenClosed)
			{
				yield break;
			}
			timer += Time.deltaTime;
		}
	}

	public void FadeOut()
	{
		OpenPouch.CrossFadeAlpha(0f, 0.2f, false);
		OpenPouchBack.CrossFadeAlpha(0f, 0.2f, false);
		ClosedPouch.CrossFadeAlpha(0f, 0.2f, false);
		YellowRing.CrossFadeAlpha(0f, 0.2f, false);
		WhiteRing.CrossFadeAlpha(0f, 0.2f, false);
	}

	/// <summary>
	/// The white ring, closed pouch and yellow ring return over 0.2 s, and the open-pouch images
	/// fade out. OpenPouchBack stays active.
	/// </summary>
	public void FadeOutThenIn()
	{
		OpenPouchBack.CrossFadeAlpha(0f, 0.2f, false);
		OpenPouch.CrossFadeAlpha(0f, 0.2f, false);
		WhiteRing.CrossFadeAlpha(1f, 0.2f, false);
		ClosedPouch.CrossFadeAlpha(1f, 0.2f, false);
		YellowRing.CrossFadeAlpha(1f, 0.2f, false);
	}

	public void Reset()
	{
		// The first call records the closed pouch's current anchored position as its home instead
		// of moving it. Every later call moves it back there.
		if (!_startPositionSet)
		{
			_closedPouchStartPosition = ClosedPouch.rectTransform.anchoredPosition;
			_startPositionSet = true;
		}
		else
		{
			ClosedPouch.rectTransform.anchoredPosition = _closedPouchStartPosition;
		}
		WhiteRing.rectTransform.localScale = Vector3.one * 4.8f;
		YellowRing.rectTransform.localScale = Vector3.one * 4f;
		ClosedPouch.rectTransform.localScale = Vector3.one * 4f;
		base.gameObject.SetActive(true);
		OpenPouchBack.gameObject.SetActive(false);
		YellowRing.rectTransform.anchoredPosition = Vector2.zero;
		WhiteRing.rectTransform.anchoredPosition = Vector2.zero;
		WhiteRing.CrossFadeAlpha(1f, 0f, false);
		ClosedPouch.CrossFadeAlpha(1f, 0f, false);
		// OpenPouchBack was just deactivated, so this fade affects only its alpha and does not
		// show it.
		OpenPouchBack.CrossFadeAlpha(1f, 0.2f, false);
		YellowRing.CrossFadeAlpha(1f, 0f, false);
	}
}
