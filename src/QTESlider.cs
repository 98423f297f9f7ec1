/*
 * Slider timing challenge. After a 3-2-1 countdown, the arrow slider sweeps from 0 to a random
 * target PercentToHit, and the player's slider position at the end is graded against the arrow's.
 * Initialize runs the base setup and then Reset, which picks the target and sets timeToRun to
 * PercentToHit / 1.5, so the arrow always moves 1.5 slider units per second. Update runs the
 * countdown first and only then the timer. In tutorial mode, DisplayPerfectLoop replays a perfect
 * run with a finger prompt until the tutorial window closes.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class QTESlider : QTESkill
{
	/// <summary>
	/// Names the UsedSoundClips slots by position. The calls below use the raw indexes 0, 1 and 2.
	/// </summary>
	private enum Sounds
	{
		CountDown,
		Slide,
		Success
	}

	public float PercentToHit;

	public Slider ArrowSlider;

	public Slider PlayerSlider;

	public Slider SuccessAreaSlider;

	public Image Background;

	public float BufferPerfectHit;

	public float BufferMiddleHit;

	public float StartAngle;

	private const float cCountdownTime = 3f;

	private const float cCountdownSpeedMultiplier = 1.5f;

	private bool _isCountingDown;

	private float _countdownTimer;

	public Text CountdownText;

	private int _lastCountdownNumberDisplayed = 4;
	private bool startDelay = true;

	private void PerformCountdown()
	{
		if (_isCountingDown)
		{
			// The countdown runs 1.5 times faster than real time, so its 3 units last 2 s.
			_countdownTimer -= Time.deltaTime * 1.5f;
			// The player slider unlocks at 0.5 units, about a third of a second before GO. This
			// branch is checked before the GO branch.
			if (!PlayerSlider.interactable && _countdownTimer <= 0.5f)
			{
				PlayerSlider.interactable = true;
			}
			else if (_countdownTimer <= 0f)
			{
				CountdownText.text = "GO!";
				CountdownText.CrossFadeAlpha(0f, 0.5f, false);
				StartCoroutine(UIHelper.ShakeCoroutine(CountdownText.rectTransform, 1f, 0.5f));
				TryPlaySoundClip(1);
				_isCountingDown = false;
				startDelay = true;
			}
			else if (_lastCountdownNumberDisplayed > _countdownTimer)
			{
				TryPlaySoundClip(0);
				CountdownText.text = _lastCountdownNumberDisplayed.ToString("0");
				_lastCountdownNumberDisplayed--;
				StartCoroutine(ChangeScaleCoroutine(CountdownText.rectTransform, new float[2] { 2f, 1f }, new float[2] { 0.2f, 0.7f }));
			}
		}
	}

	private void Update()
	{
		if (!isRunning)
		{
			return;
		}
		// The run timer does not advance during the countdown, so the sweep starts after GO.
		if (_countdownTimer > 0f)
		{
			PerformCountdown();
			return;
		}
		UpdateTimer();
		ArrowSlider.value = Mathf.Lerp(0f, PercentToHit, Timer / timeToRun);
	}

	public override IEnumerator DisplayPerfectLoop()
	{
		float timer = 0f;
		_countdownTimer = 3f;
		PlayerSlider.interactable = false;
		Result = QTEResult.SUCCESS;
		Slider.Direction direction = PlayerSlider.GetComponent<Slider>().direction;
		// A vertical slider gets the finger rotated 90° and offset 40 to the right. Any other
		// direction gets it offset 75 downward.
		Quaternion fingerAngle = ((direction != Slider.Direction.BottomToTop) ? Quaternion.identity : Quaternion.Euler(new Vector3(0f, 0f, 90f)));
		Vector3 fingerOffset = ((direction != Slider.Direction.BottomToTop) ? new Vector3(0f, -75f, 0f) : new Vector3(40f, 0f, 0f));
		InstancedMonoBehaviour<QTEHandler>.Instance.HoldFinger.rectTransform.rotation = fingerAngle;
		InstancedMonoBehaviour<QTEHandler>.Instance.HoldFinger.rectTransform.position = PlayerSlider.GetComponentInChildren<Image>().rectTransform.position + fingerOffset;
		InstancedMonoBehaviour<QTEHandler>.Instance.HoldFinger.gameObject.SetActive(true);
		while (!InstancedMonoBehaviour<QTEHandler>.Instance.TutorialWindow.hasBeenClosed)
		{
			if (_countdownTimer > 0f)
			{
				PerformCountdown();
				yield return new WaitForEndOfFrame();
				continue;
			}
			InstancedMonoBehaviour<QTEHandler>.Instance.HoldFinger.gameObject.SetActive(true);
			ArrowSlider.value = Mathf.Lerp(0f, PercentToHit, timer / timeToRun);
			// The player slider trails the arrow by 0.2 s, yet both reach PercentToHit at
			// timeToRun. For example, with timeToRun 0.5 at timer 0.35, the arrow is at 0.7 of the
			// target and the player at 0.5. The delegate handed to LAHelpers.ExecuteIn clears
			// startDelay.
			if (!startDelay)
			{
				PlayerSlider.value = Mathf.Lerp(0f, PercentToHit, (timer - 0.2f) / (timeToRun - 0.2f));
			}
			else
			{
				LAHelpers.ExecuteIn(0.2f, delegate
				{
					startDelay = false;
				}, null);
			}
			InstancedMonoBehaviour<QTEHandler>.Instance.HoldFinger.rectTransform.position = PlayerSlider.GetComponentInChildren<Image>().rectTransform.position + fingerOffset;
			timer += Time.deltaTime;
			if (timer > timeToRun)
			{
				ShowResult();
				TryStopSoundClip(1);
				TryPlaySoundClip(2);
				InstancedMonoBehaviour<QTEHandler>.Instance.HoldFinger.gameObject.SetActive(false);
				yield return StartCoroutine(CoroutineTutorialPause(2f));
				if (!InstancedMonoBehaviour<QTEHandler>.Instance.TutorialWindow.hasBeenClosed)
				{
					// The demo restarts from a fresh Reset with a new target, until the window is
					// closed.
					Reset();
					timer = 0f;
				}
			}
			yield return new WaitForEndOfFrame();
		}
		InstancedMonoBehaviour<QTEHandler>.Instance.HoldFinger.rectTransform.rotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
		InstancedMonoBehaviour<QTEHandler>.Instance.HoldFinger.gameObject.SetActive(false);
		FadeOut();
		InstancedMonoBehaviour<QTEHandler>.Instance.FadeOutUIProps();
		yield return new WaitForSeconds(0.5f);
		base.gameObject.SetActive(false);
	}

	protected override void OnFinished()
	{
		TryStopSoundClip(1);
		Result = QTEResult.FAILED;
		// The distance is clamped to BufferMiddleHit. For example, with BufferPerfectHit 0.05 and
		// BufferMiddleHit 0.2, 0.03 gives SUCCESS at 1, 0.1 gives MIDDLE at 0.5, and 0.3 gives
		// FAILED at 0, which is raised to 0.5. ShowResult re-grades from this percentage only when
		// UsePercentages is set.
		float num = Mathf.Abs(PlayerSlider.value - ArrowSlider.value);
		num = Mathf.Clamp(num, 0f, BufferMiddleHit);
		if (num < BufferPerfectHit)
		{
			Result = QTEResult.SUCCESS;
			TryPlaySoundClip(2);
			num = 0f;
		}
		else if (num < BufferMiddleHit)
		{
			Result = QTEResult.MIDDLE;
			TryPlaySoundClip(2);
		}
		else
		{
			Result = QTEResult.FAILED;
		}
		SuccessPercentage = Mathf.Clamp((BufferMiddleHit - num) / BufferMiddleHit, 0.5f, 1f);
		base.OnFinished();
	}

	public override void Reset()
	{
		startDelay = true;
		base.Reset();
		_isCountingDown = true;
		UIHelper.PlaceBelowUIElement(InstancedMonoBehaviour<QTEHandler>.Instance.InfoText.rectTransform, Background.rectTransform);
		ArrowSlider.value = 0f;
		PlayerSlider.value = 0f;
		// For example, a target of 0.75 gives timeToRun 0.5 s.
		PercentToHit = Random.Range(0.5f, 1f);
		SuccessAreaSlider.value = PercentToHit;
		_countdownTimer = 3f;
		_lastCountdownNumberDisplayed = 3;
		timeToRun = PercentToHit / 1.5f;
	}

	protected override void AddUIElements()
	{
		uiElements.Add(Background);
		uiElements.Add(ArrowSlider.targetGraphic);
		uiElements.Add(PlayerSlider.targetGraphic);
		uiElements.Add(SuccessAreaSlider.targetGraphic);
		uiElements.Add(CountdownText);
	}

	public override void Initialize(UpdatedCombatChallengeEntity target, int calculateCritChance, string id, QTEFinished onQTEFinished, int soundNum, float timeToRun)
	{
		// Reset runs after base.Initialize, so the timeToRun argument is replaced by PercentToHit
		// / 1.5.
		base.Initialize(target, calculateCritChance, id, onQTEFinished, soundNum, timeToRun);
		if (!isInitialized)
		{
			SuccessAreaSlider.value = PercentToHit;
			base.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, StartAngle));
			isInitialized = true;
		}
		if (!IsShowingTutorial)
		{
			PlayerSlider.interactable = false;
		}
		Reset();
	}

	private void OnGUI()
	{
	}
}
