/*
 * Runs a timing quick-time event: a slider bounces between 0 and 1 at Speed per second, and a
 * mouse click stops it, taking the slider value as the score. The score is compared with the base
 * class's SuccessPercent and FailurePercent thresholds to colour the bar and pick a sound, and
 * then OnFinished is called. Initialize ends with Reset, which rewinds the bar and sets isRunning
 * so that Update starts moving it. DisplayPerfectLoop plays a self-running demo of a good stop
 * while the tutorial window stays open.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class QTETimerBar : QTESkill
{
	public float Speed;

	public Slider SliderBar;

	public Image FillArea;

	public Image Background;

	private bool _goingUp;

	private void Update()
	{
		if (!this.isRunning)
		{
			return;
		}
		// This is the signed step for the frame; with Speed 0.8 at 60 fps it moves about 0.0133,
		// so a full sweep takes 1.25 s.
		float a = Time.deltaTime * this.Speed * ((!this._goingUp) ? -1f : 1f);
		this.SliderBar.value += a;
		// Clamping makes the exact 0 and 1 checks below reachable, and those checks flip the
		// direction at each end.
		this.SliderBar.value = Mathf.Clamp(this.SliderBar.value, 0f, 1f);
		if (this.SliderBar.value == 1f)
		{
			this._goingUp = false;
		}
		else if (this.SliderBar.value == 0f)
		{
			this._goingUp = true;
		}
		// Clicks are ignored while IsShowingTutorial is set.
		if (Input.GetMouseButtonDown(0) && !this.IsShowingTutorial)
		{
			this.SuccessPercentage = this.SliderBar.value;
			this.SetBarColor();
			// A score at or above SuccessPercent plays sound 1, a score between the two thresholds
			// plays sound 2, and a score below FailurePercent plays nothing; sound 0, started in
			// Initialize, is stopped in every case.
			if (this.SuccessPercentage >= this.SuccessPercent)
			{
				this.TryPlaySoundClip(1);
			}
			else if (this.SuccessPercentage >= this.FailurePercent)
			{
				this.TryPlaySoundClip(2);
			}
			this.TryStopSoundClip(0);
			this.OnFinished();
		}
	}

	public override IEnumerator DisplayPerfectLoop()
	{
		// Counts arrivals at the top, so the demo tap comes on the bar's second arrival at 1 (up,
		// down, up).
		int timesGoneUp = 0;
		this.SliderBar.value = 0f;
		UIHelper.PlaceRightUIElement(InstancedMonoBehaviour<QTEHandler>.Instance.TapFinger.GetComponent<RectTransform>(), base.GetComponent<RectTransform>());
		while (!InstancedMonoBehaviour<QTEHandler>.Instance.TutorialWindow.hasBeenClosed)
		{
			float toAdd = Time.deltaTime * this.Speed * ((!this._goingUp) ? -1f : 1f);
			this.SliderBar.value += toAdd;
			this.SliderBar.value = Mathf.Clamp(this.SliderBar.value, 0f, 1f);
			if (this.SliderBar.value == 1f)
			{
				this._goingUp = false;
				timesGoneUp++;
			}
			else if (this.SliderBar.value == 0f)
			{
				this._goingUp = true;
			}
			// At the second top it shows a success label and a tap hint, pauses, fades, and
			// restarts the demo if the window is still open.
			if (timesGoneUp == 2)
			{
				base.StartCoroutine(InstancedMonoBehaviour<QTEHandler>.Instance.ShowResultLabel(this, QTEResult.SUCCESS));
				base.StartCoroutine(InstancedMonoBehaviour<QTEHandler>.Instance.TapFinger.ShowTapCoroutine());
				UIHelper.PlaceRightUIElement(InstancedMonoBehaviour<QTEHandler>.Instance.TapFinger.GetComponent<RectTransform>(), base.GetComponent<RectTransform>());
				yield return base.StartCoroutine(base.CoroutineTutorialPause(1f));
				this.FadeOut();
				yield return base.StartCoroutine(base.CoroutineTutorialPause(2f));
				if (!InstancedMonoBehaviour<QTEHandler>.Instance.TutorialWindow.hasBeenClosed)
				{
					this.Reset();
					UIHelper.PlaceRightUIElement(InstancedMonoBehaviour<QTEHandler>.Instance.TapFinger.GetComponent<RectTransform>(), base.GetComponent<RectTransform>());
					timesGoneUp = 0;
				}
				InstancedMonoBehaviour<QTEHandler>.Instance.TapFinger.gameObject.SetActive(false);
			}
			yield return new WaitForSeconds(Time.deltaTime);
		}
		// After the window closes, this fades the props and the bar, hides the bar after 0.5 s,
		// and clears IsShowingTutorial.
		InstancedMonoBehaviour<QTEHandler>.Instance.FadeOutUIProps();
		this.FadeOut();
		yield return new WaitForSeconds(0.5f);
		base.gameObject.SetActive(false);
		this.IsShowingTutorial = false;
		yield break;
	}

	protected override void AddUIElements()
	{
		this.uiElements.Add(this.FillArea);
		this.uiElements.Add(this.Background);
	}

	private void SetBarColor()
	{
		// Yellow above FailurePercent up to SuccessPercent, green above SuccessPercent, and red at
		// or below FailurePercent; with thresholds 0.3 and 0.7, a stop at 0.5 is yellow, 0.9 is
		// green and 0.2 is red.
		if (this.SliderBar.value > this.FailurePercent && this.SliderBar.value <= this.SuccessPercent)
		{
			this.FillArea.color = Color.yellow;
		}
		else if (this.SliderBar.value > this.SuccessPercent)
		{
			this.FillArea.color = Color.green;
		}
		else if (this.SliderBar.value <= this.FailurePercent)
		{
			this.FillArea.color = Color.red;
		}
		else if (this.SliderBar.value < this.SuccessPercent)
		{
			this.FillArea.color = Color.yellow;
		}
	}

	public override void Reset()
	{
		base.Reset();
		this.SliderBar.value = 0f;
		this._goingUp = true;
		this.FillArea.CrossFadeColor(Color.green, 0f, false, true);
		this.isRunning = true;
	}

	public override void Initialize(UpdatedCombatChallengeEntity target, int calculateCritChance, string id, QTESkill.QTEFinished onQTEFinished, int soundNum, float speed)
	{
		// The base receives 0 as its speed, and the real speed is kept here.
		base.Initialize(target, calculateCritChance, id, onQTEFinished, soundNum, 0f);
		this.Speed = speed;
		InstancedMonoBehaviour<QTEHandler>.Instance.PlaceInfoTextAbove(base.GetComponent<RectTransform>());
		this.TryPlaySoundClip(0);
		// One-time setup: switches the base to percentage scoring and sets the first fill colour.
		if (!this.isInitialized)
		{
			this.UsePercentages = true;
			this.FillArea.color = Color.green;
			this.isInitialized = true;
		}
		this.Reset();
	}
}
