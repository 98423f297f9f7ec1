/*
 * Abstract base for timed quick-time UI challenges. Initialize stores the target, duration and
 * finish callback, lets the subclass register its graphics once through AddUIElements, and calls
 * StartQTE. StartQTE either enters tutorial mode, which positions the skill for the tutorial,
 * starts DisplayPerfectLoop and shows the tutorial window, or starts a live run that shows the
 * info text and resets the timer. Subclasses call UpdateTimer each frame. When elapsed time passes
 * timeToRun, or Stop is called, OnFinished settles the result through ShowResult, invokes
 * OnQTEFinish, hides the QTEHandler panels and deactivates this object after 0.5 s. The uiElements
 * list carries every fade, tint, shake and scale effect.
 */
using System.Collections;
using System.Collections.Generic;
using Prilatix.SoundClip;
using UnityEngine;
using UnityEngine.UI;

public abstract class QTESkill : MonoBehaviour
{
	public delegate void QTEFinished(QTESkill qTE, QTEResult result);

	/// <summary>
	/// Seconds used for the alpha fades, the failure shake and the success tint in this class.
	/// </summary>
	public static readonly float FadingTime = 0.8f;

	protected Vector3 initialScale;

	public string Name;

	protected List<Graphic> uiElements = new List<Graphic>();

	protected RectTransform rectTransform;

	public QTEFinished OnQTEFinish;

	public UpdatedCombatChallengeEntity Target;

	public bool IsShowingTutorial;

	protected bool isInitialized;

	/// <summary>
	/// Set after the first AddUIElements call, so repeated Initialize calls do not add duplicate
	/// entries to uiElements.
	/// </summary>
	private bool _hasSavedAllGraphics;

	public string DisplayedInfoText = string.Empty;

	public SoundClip[] UsedSoundClips;

	protected float timeToRun;

	private float _timer;

	protected bool isRunning;

	public Vector2 InitialPosition;

	public string TutorialDescription;

	public Vector2 TutorialPosition;

	public Vector2 TutorialScale;

	public bool UseTopTutorialWindow;

	public QTEResult Result;

	/// <summary>
	/// Reset to 0 in StartQTE. ShowResult compares it with FailurePercent and SuccessPercent only
	/// when UsePercentages is set.
	/// </summary>
	public float SuccessPercentage;

	public float FailurePercent;

	public float SuccessPercent;

	public bool UsePercentages;

	public bool UseMiddleResult;

	public float Timer
	{
		get
		{
			return _timer;
		}
		set
		{
			_timer = value;
		}
	}

	public bool IsRunning
	{
		get
		{
			return isRunning;
		}
	}

	private void Awake()
	{
		// Captures the scene-set scale so live runs can restore it after tutorial mode has
		// replaced it with TutorialScale.
		initialScale = GetComponent<RectTransform>().localScale;
	}

	public void TryPlaySoundClip(int index)
	{
		// Only indexes past the end of the array are skipped.
		if (index < UsedSoundClips.Length)
		{
			SoundClip.TryPlaySoundClip(UsedSoundClips[index]);
		}
	}

	public void TryStopSoundClip(int index)
	{
		if (index < UsedSoundClips.Length)
		{
			SoundClip.TryStopSoundClip(UsedSoundClips[index]);
		}
	}

	public virtual void SetLocalizationText()
	{
		// Both strings come from the same key, "QTE_" plus Name: index 1 is the info text and
		// index 2 is the tutorial text.
		DisplayedInfoText = LocalizationData.GetIndexData("QTE_" + Name, 1);
		TutorialDescription = LocalizationData.GetIndexData("QTE_" + Name, 2);
	}

	public void StartQTE(float timeToRun)
	{
		base.gameObject.SetActive(true);
		rectTransform = GetComponent<RectTransform>();
		if (IsShowingTutorial)
		{
			isRunning = false;
			rectTransform.anchoredPosition = TutorialPosition;
			StartCoroutine(DisplayPerfectLoop());
			// A non-positive x, such as an unset zero vector, falls back to unit scale.
			if (TutorialScale.x > 0f)
			{
				rectTransform.localScale = TutorialScale;
			}
			else
			{
				rectTransform.localScale = Vector2.one;
			}
			InstancedMonoBehaviour<QTEHandler>.Instance.TutorialWindow.ShowTutorial(TutorialDescription);
			// Tutorial mode leaves isRunning false, so UpdateTimer does nothing and
			// DisplayPerfectLoop drives the animation instead.
			return;
		}
		rectTransform.localScale = initialScale;
		InstancedMonoBehaviour<QTEHandler>.Instance.InfoText.CrossFadeAlpha(1f, 0f, false);
		InstancedMonoBehaviour<QTEHandler>.Instance.SetInfoText(DisplayedInfoText);
		InstancedMonoBehaviour<QTEHandler>.Instance.ShowInfoText();
		rectTransform.anchoredPosition = InitialPosition;
		this.timeToRun = timeToRun;
		isRunning = true;
		_timer = 0f;
		SuccessPercentage = 0f;
	}

	public void Stop()
	{
		isRunning = false;
		OnFinished();
	}

	protected virtual void OnFinished()
	{
		// ShowResult runs before the callback, so OnQTEFinish receives the final Result.
		ShowResult();
		isRunning = false;
		IsShowingTutorial = false;
		InstancedMonoBehaviour<QTEHandler>.Instance.HideTimer();
		if (OnQTEFinish != null)
		{
			OnQTEFinish(this, Result);
		}
		InstancedMonoBehaviour<QTEHandler>.Instance.Background.gameObject.SetActive(false);
		InstancedMonoBehaviour<QTEHandler>.Instance.TutorialWindow.gameObject.SetActive(false);
		InstancedMonoBehaviour<QTEHandler>.Instance.TutoBackground.gameObject.SetActive(false);
		StartCoroutine(FinishOff());
	}

	protected virtual void FadeOut()
	{
		foreach (Graphic uiElement in uiElements)
		{
			uiElement.CrossFadeAlpha(0f, FadingTime, false);
		}
	}

	protected void DisplayResultFadeout()
	{
		// A failure shakes each element and tints it red. Any other result fades each element
		// toward transparent yellow and grows it to 1.5 times its current scale over 0.7 s.
		if (Result == QTEResult.FAILED)
		{
			{
				foreach (Graphic uiElement in uiElements)
				{
					StartCoroutine(UIHelper.ShakeCoroutine(uiElement.rectTransform, 5f, FadingTime));
					uiElement.CrossFadeColor(Color.red, 0.2f, false, false);
				}
				return;
			}
		}
		foreach (Graphic uiElement2 in uiElements)
		{
			uiElement2.CrossFadeColor(new Color(1f, 1f, 0f, 0f), FadingTime, false, true);
			float x = uiElement2.rectTransform.localScale.x;
			StartCoroutine(UIHelper.ChangeScaleCoroutine(uiElement2.rectTransform, x * 1.5f, 0.7f));
		}
	}

	protected void ShowResult()
	{
		// DisableSkillChecks forces success. With UsePercentages off, Result keeps whatever the
		// subclass set. For example, with FailurePercent 0.3, SuccessPercent 0.8 and
		// UseMiddleResult on, 0.3 gives FAILED, 0.5 gives MIDDLE and 0.8 gives SUCCESS.
		if (InstancedMonoBehaviour<QTEHandler>.Instance.DisableSkillChecks)
		{
			Result = QTEResult.SUCCESS;
		}
		else if (UsePercentages)
		{
			if (SuccessPercentage <= FailurePercent)
			{
				Result = QTEResult.FAILED;
			}
			else if (SuccessPercentage < SuccessPercent && UseMiddleResult)
			{
				Result = QTEResult.MIDDLE;
			}
			else
			{
				Result = QTEResult.SUCCESS;
			}
		}
		DisplayResultFadeout();
		StartCoroutine(InstancedMonoBehaviour<QTEHandler>.Instance.ShowResultLabel(this, Result));
	}

	protected IEnumerator ChangeScaleCoroutine(RectTransform rectTransform, float[] scales, float[] times)
	{
		if (scales.Length != times.Length)
		{
			Debug.LogError("UIHelper_ChangeScaleCoroutine: Number of scales did not match the number of times specified!");
		}
		// Steps run one after another, each waiting for the previous one. scales[i] is paired with
		// times[i].
		for (int i = 0; i < scales.Length; i++)
		{
			yield return StartCoroutine(UIHelper.ChangeScaleCoroutine(rectTransform, scales[i], times[i]));
		}
	}

	protected IEnumerator CoroutineTutorialPause(float time)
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

	protected void UpdateTimer()
	{
		if (isRunning)
		{
			_timer += Time.deltaTime;
			// Elapsed time advances only while running. Crossing timeToRun ends the run once,
			// because isRunning is cleared before OnFinished is called.
			if (_timer > timeToRun && isRunning)
			{
				isRunning = false;
				OnFinished();
			}
		}
	}

	protected void UpdateDialTimer()
	{
		// Passes the remaining time together with the total time.
		InstancedMonoBehaviour<QTEHandler>.Instance.UpdateTimer(timeToRun - _timer, timeToRun);
	}

	public virtual IEnumerator DisplayPerfectLoop()
	{
		yield break;
	}

	public virtual void Reset()
	{
		// Undoes DisplayResultFadeout: alpha returns to full over FadingTime, the tint snaps back
		// to white, and the scale returns to 1.
		foreach (Graphic uiElement in uiElements)
		{
			uiElement.CrossFadeAlpha(1f, FadingTime, false);
			uiElement.CrossFadeColor(Color.white, 0f, false, true);
			uiElement.rectTransform.localScale = Vector3.one;
		}
	}

	protected virtual void AddUIElements()
	{
	}

	public virtual void Initialize(UpdatedCombatChallengeEntity target, int calculateCritChance, string id, QTEFinished onQTEFinished, int soundNum, float timeToRun)
	{
		Target = target;
		this.timeToRun = timeToRun;
		OnQTEFinish = onQTEFinished;
		// Elements are added on the first Initialize only.
		if (!_hasSavedAllGraphics)
		{
			AddUIElements();
			_hasSavedAllGraphics = true;
		}
		StartQTE(timeToRun);
	}

	public virtual IEnumerator FinishOff()
	{
		yield return new WaitForSeconds(0.5f);
		base.gameObject.SetActive(false);
	}
}
