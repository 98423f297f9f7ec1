/*
 * Runs a quick-time event won by pushing two sliders up together. In play, Update ends the event
 * as a success once both sliders reach 0.95. In the tutorial, DisplayPerfectLoop locks input,
 * animates both sliders up, shows a success label, pauses and repeats until the tutorial window
 * closes, then fades out and hides the object.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class QTEForgive : QTESkill
{
	/// <summary>
	/// The left slider.
	/// </summary>
	public Slider LeftSlider;
	
	/// <summary>
	/// The right slider.
	/// </summary>
	public Slider RightSlider;

	public Image ForgiveHandImage;

	public override IEnumerator DisplayPerfectLoop()
	{
		float timer = 0.0f;
		float handleTimeToRun = timeToRun / 2;
		LeftSlider.interactable = false;
		RightSlider.interactable = false;
		while(!InstancedMonoBehaviour<QTEHandler>.Instance.TutorialWindow.hasBeenClosed)
		{
			// Lerp clamps its fraction, so with timeToRun 4 both sliders sit at 0.5 after 2
			// seconds and stay at 1 once time is past.
			LeftSlider.value = Mathf.Lerp(0.0f, 1.0f, timer / timeToRun);
			RightSlider.value = Mathf.Lerp(0.0f, 1.0f, timer / timeToRun);
			timer  += Time.deltaTime;
			if (timer > timeToRun)
			{	
				StartCoroutine(InstancedMonoBehaviour<QTEHandler>.Instance.ShowResultLabel(this, QTEResult.SUCCESS));
				yield return CoroutineTutorialPause(2f);
				if (!InstancedMonoBehaviour<QTEHandler>.Instance.TutorialWindow.hasBeenClosed)
				{
					InstancedMonoBehaviour<QTEHandler>.Instance.HideInfoText();
					// Zeroing the timer restarts the demo; the next frame's Lerp drops both
					// sliders back to 0.
					timer = 0;
					handleTimeToRun = timeToRun / 2;
				}
			}
			yield return new WaitForEndOfFrame();
		}
		FadeOut();
		yield return new WaitForSeconds(.5f);
		InstancedMonoBehaviour<QTEHandler>.Instance.FadeOutUIProps();
		gameObject.SetActive(false);
		yield break;
	}

	void Update()
	{
		if (isRunning)
		{
			//shortcut to terminate when both sliders reach max
			if (LeftSlider.value >= .95f && RightSlider.value >= .95f)
			{
				// Reached only when both values are at least 0.95; one full slider alone never
				// ends the event.
				TryStopSoundClip(0);
				Result = QTEResult.SUCCESS;
				OnFinished();
			}
		}
	}

	public override void Reset()
	{
		//reset skill to intial conditions
		LeftSlider.value = 0;
		RightSlider.value = 0;
		base.Reset();
	}

	protected override void AddUIElements()
	{
		//add UIElements for fading
		uiElements.Add(LeftSlider.image);
		uiElements.Add(RightSlider.image);
		uiElements.Add(ForgiveHandImage);
	}

	public override void Initialize(UpdatedCombatChallengeEntity target, int calculateCritChance, string id, QTEFinished onQTEFinished, int soundNum, float timeToRun)
	{
		if (!IsShowingTutorial)
		{
			// Input is enabled only outside the tutorial, where the demo loop turns it off
			// instead.
			LeftSlider.interactable = true;
			RightSlider.interactable = true;
			rectTransform = GetComponent<RectTransform>();
			rectTransform.localScale = initialScale;
			TryPlaySoundClip(0);
		}
		InstancedMonoBehaviour<QTEHandler>.Instance.PlaceInfoTextAbove(GetComponent<RectTransform>());
		InstancedMonoBehaviour<QTEHandler>.Instance.HideInfoText();
		base.Initialize(target, calculateCritChance, id, onQTEFinished, soundNum, timeToRun);
		Reset();
	}
}
