/*
 * Runs a tap-to-charge minigame. Each tap raises SuccessPercentage by 1/TapsRequired and scales
 * imageToCharge from 1 toward endScale. Update counts real taps while the skill runs.
 * DisplayPerfectLoop plays an automated demo for the tutorial window, and Reset and Initialize
 * restore the starting state between rounds.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

// like Shield Bash
public class QTEMultipleTap : QTESkill
{
	int _tapsDetected;
	public int TapsDetected
	{
		get{ return _tapsDetected; }
	}
	public int TapsRequired;
	public int TapsForFailure;
	public Image imageToCharge;
	public float endScale;
	
	/// <summary>
	/// Tutorial demo that fakes a tap every 0.15 until the window closes. For example, with
	/// TapsRequired 10 the image reaches endScale after 1.5. Each time timeToRun passes, it shows a
	/// success label, pauses, then resets and starts the demo again.
	/// </summary>
	public override IEnumerator DisplayPerfectLoop ()
	{
		bool stopLoop = false;
		float timer = 0f;
		
		float clickTimer = 0;
		float timePerClick = 0.15f;
		UIHelper.PlaceRightUIElement (QTEHandler.Instance.TapFinger.GetComponent<RectTransform>(), imageToCharge.rectTransform);
		QTEHandler.Instance.TapFinger.gameObject.SetActive (true);
		QTEHandler.Instance.TapFinger.IsShowingTap = false;
		while (!QTEHandler.Instance.TutorialWindow.hasBeenClosed)
		{
			timer += Time.deltaTime;
			clickTimer += Time.deltaTime;
			if (clickTimer >= timePerClick)
			{
				clickTimer = 0f;
				_tapsDetected ++;
				// Taps beyond TapsRequired still count but no longer change the percentage or
				// scale.
				if (_tapsDetected <= TapsRequired)
				{
					SuccessPercentage = _tapsDetected / (float)TapsRequired;
					imageToCharge.rectTransform.localScale = Vector3.one * Mathf.Lerp (1f, endScale, SuccessPercentage);
					StartCoroutine (UIHelper.ShakeCoroutine (imageToCharge.rectTransform, 2.5f, 0.5f));
				}
			}
			
			QTEHandler.Instance.UpdateTimer (timeToRun - timer, timeToRun);
			if (timer > timeToRun)
			{
				StartCoroutine(QTEHandler.Instance.ShowResultLabel(this, QTEResult.SUCCESS));
				yield return StartCoroutine (CoroutineTutorialPause(2f));
				if (!stopLoop)
				{
					Reset ();
					timer = 0;
					clickTimer = 0;
					UIHelper.PlaceRightUIElement (QTEHandler.Instance.TapFinger.GetComponent<RectTransform>(), imageToCharge.rectTransform);
				}
			}
			else if (!QTEHandler.Instance.TapFinger.IsShowingTap)
			{
				StartCoroutine (QTEHandler.Instance.TapFinger.ShowTapCoroutine ());
			}
			yield return new WaitForEndOfFrame();
		}					
		
		// After the window closes, the skill fades, shared props fade after 0.2 and the object
		// deactivates 0.5 later.
		FadeOut ();
		
		yield return new WaitForSeconds (0.2f);
		QTEHandler.Instance.FadeOutUIProps ();
		yield return new WaitForSeconds (0.5f);
		gameObject.SetActive (false);
		yield break;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (isRunning) 
		{
			UpdateTimer ();
			UpdateDialTimer();
			
			// A left click, or the primary touch Unity maps to it, counts as one tap and plays
			// sound clip 0.
			if (Input.GetMouseButtonDown (0))
			{
				TryPlaySoundClip (0);
				_tapsDetected ++;
				if (_tapsDetected <= TapsRequired)
				{
					SuccessPercentage = _tapsDetected / (float)TapsRequired;
					imageToCharge.rectTransform.localScale = Vector3.one * Mathf.Lerp (1f, endScale, SuccessPercentage);
					StartCoroutine (UIHelper.ShakeCoroutine (imageToCharge.rectTransform, 2.5f, 0.5f));
				}
			}
		}
	}
	
	protected override void AddUIElements ()
	{
		uiElements.Add(imageToCharge);
	}
	
	public override void Reset ()
	{
		if(UsedSoundClips.Length > 0)
		{
			UsedSoundClips[0].ResetSequence();
		}
		imageToCharge.rectTransform.localScale = Vector3.one;
		_tapsDetected = 0;
	}
	
	/// <summary>
	/// Resets after the base setup, then moves the info text above the image before placing the
	/// timer above that text, so the timer follows the text's new position.
	/// </summary>
	public override void Initialize(UpdatedCombatChallengeEntity target, int calculateCritChance, string id, QTEFinished onQTEFinished, int soundNum, float timeToRun)
	{
		base.Initialize (target, calculateCritChance, id, onQTEFinished, soundNum, timeToRun);
		// Initialize stuff
		Reset ();
		QTEHandler.Instance.ResetTimerPosition();
		QTEHandler.Instance.ShowTimer();
		QTEHandler.Instance.PlaceInfoTextAbove (imageToCharge.rectTransform);
		QTEHandler.Instance.PlaceTimerAbove (QTEHandler.Instance.InfoText.rectTransform);
	}
}
