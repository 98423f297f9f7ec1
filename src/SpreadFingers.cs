/*
 * Animates two finger images sliding apart as a spread-gesture hint. DoSpreadCoroutine records the
 * fingers' authored positions on first use and snaps them back there on each run. It then fades
 * them in and pushes them outward on every step for the given time. IsSpreading is true while it
 * runs.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SpreadFingers : MonoBehaviour
{
	public Image LeftFinger;

	public Image RightFinger;

	public bool IsSpreading;

	public Vector2 _leftFingerStartPosition;

	private Vector2 _rightFingerStaartPosition;

	private bool _startPositionsSet;

	private void SetStartPositions()
	{
		this._leftFingerStartPosition = this.LeftFinger.rectTransform.anchoredPosition;
		this._rightFingerStaartPosition = this.RightFinger.rectTransform.anchoredPosition;
		this._startPositionsSet = true;
	}

	private void ResetPositions()
	{
		this.LeftFinger.rectTransform.anchoredPosition = this._leftFingerStartPosition;
		this.RightFinger.rectTransform.anchoredPosition = this._rightFingerStaartPosition;
	}

	public void Hide()
	{
		// Hide and FadeOut both drop the alpha to zero at once and leave the object active.
		this.LeftFinger.CrossFadeAlpha(0f, 0f, false);
		this.RightFinger.CrossFadeAlpha(0f, 0f, false);
	}

	public void FadeOut()
	{
		this.LeftFinger.CrossFadeAlpha(0f, 0f, false);
		this.RightFinger.CrossFadeAlpha(0f, 0f, false);
	}

	public IEnumerator DoSpreadCoroutine(float time)
	{
		this.IsSpreading = true;
		if (!this._startPositionsSet)
		{
			this.SetStartPositions();
		}
		this.ResetPositions();
		base.gameObject.SetActive(true);
		this.LeftFinger.CrossFadeAlpha(1f, 0.1f, false);
		this.RightFinger.CrossFadeAlpha(1f, 0.1f, false);
		float timer = 0f;
		while (timer < time)
		{
			timer += Time.deltaTime;
			// Moves a fixed unit per step rather than per second, so the distance covered depends
			// on how many steps fit into the time.
			this.LeftFinger.rectTransform.anchoredPosition += new Vector2(-1f, 0f);
			this.RightFinger.rectTransform.anchoredPosition += new Vector2(1f, 0f);
			yield return new WaitForSeconds(Time.deltaTime);
		}
		this.IsSpreading = false;
		yield break;
	}
}
