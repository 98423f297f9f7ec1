/*
 * Runs the quick-time-event (QTE) skill minigames from one shared scene object that other code
 * reaches through Instance. Start registers every skill component under a string key, loads each
 * key's tutorial-seen flag from PlayerPrefs and deactivates the skills. CreateQTE or
 * CreateQTETutorial then looks a skill up by key, initializes it and reveals the matching
 * backdrop. The skills call back into the shared timer dial, info label, finger props and tutorial
 * windows to draw their feedback. Tutorial-seen flags live both in _QTETutorialSeen and in
 * PlayerPrefs under "QTETutorial_" plus the key.
 */
using Facebook.Unity;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class QTEHandler : InstancedMonoBehaviour<QTEHandler>
{
	QTESkill _currentQTE;
	/// <summary>
	/// True while the current skill is either running or showing its tutorial; false when no
	/// current skill is set.
	/// </summary>
	public bool IsShowingQTE
	{
		get
		{
			return _currentQTE != null && (_currentQTE.IsRunning || _currentQTE.IsShowingTutorial);
		}
	}
	/// <summary>
	/// A rectangle in screen pixels with its origin at zero, sized from Screen.width and
	/// Screen.height.
	/// </summary>
	public Rect CanvasSize
	{
		get
		{
			return new Rect (0, 0, CanvasWidth, CanvasHeight);
		}
	}
	public float CanvasWidth
	{
		get
		{
			return Screen.width;
		}
	}
	public float CanvasHeight
	{
		get
		{
			return Screen.height;
		}
	}
	
	public Text TimerText;
	public Image TimerDial;
	public Text InfoText;
	public Image Background;
	public Image TutoBackground;
	public GameObject QTESkillsParent;
	public Vector2 InfoTextStartPosition;
	public Vector2 TimerStartPosition;

	/// <summary>
	/// Keys registered here are the names that CreateQTE, CreateQTETutorial and
	/// HasTutorialBeenShown accept. "MassMagicShield" and "MagicShield" share one component, so
	/// Name is written twice on that object.
	/// </summary>
	void Start()
	{
		InfoText.text = string.Empty;
		// Add in the QTESkills dictionary here for it to be used
		QTESkills.Add ("ComboAttack", TapCircle);
		QTESkills.Add ("Taunt", Taunt);
		QTESkills.Add ("Cheer", Cheer);
		QTESkills.Add ("Protect", Protect);
		QTESkills.Add ("HitWeakSpot", HitWeakSpot);
		QTESkills.Add ("ShieldBash", ShieldBash);
		QTESkills.Add ("Negotiate", Negotiate);
		QTESkills.Add ("CrystalWave", CrystalWave);
		QTESkills.Add ("CrystalBarrier", CrystalBarrier);
		QTESkills.Add ("Cleave", Cleave);
		QTESkills.Add ("ActiveDisarm", ActiveDisarm);
		QTESkills.Add ("CounterDisarm", CounterDisarm);
		QTESkills.Add ("Forgive", Forgive);
		QTESkills.Add ("Heal", Heal);
		QTESkills.Add ("MagicShield", MagicShield);
		QTESkills.Add ("Burst", Burst);
		QTESkills.Add ("MassMagicShield", MagicShield);
		QTESkills.Add ("Empathy", Empathy);
		QTESkills.Add ("Charm", Charm);
		QTESkills.Add ("Steal", Steal);
		QTESkills.Add ("SmokeBomb", SmokeBomb);
		QTESkills.Add ("Smash", Smash);
		QTESkills.Add ("MyaCleave", MyaCleave);
		QTESkills.Add ("DrainLife", DrainLife);
		QTESkills.Add ("Thorns", Thorns);
		QTESkills.Add ("Rush", Rush);
		QTESkills.Add ("Silence", Silence);
		QTESkills.Add ("Daze", Daze);
		
		// Add key name dictionary to keep track of shown tutorials
		foreach (KeyValuePair<string, QTESkill> item in QTESkills)
		{
			_QTETutorialSeen.Add (item.Key, PlayerPrefs.GetInt (_playerPrefsPrefix + item.Key) == 1);
			item.Value.gameObject.SetActive (false);
			item.Value.Name = item.Key;
			item.Value.SetLocalizationText ();
		}
		
		// Hides all skills once more after LAHelpers.ExecuteIn waits the given 3.
		LAHelpers.ExecuteIn (3, HideQTEs);
	}
	
	public void HideQTEs ()
	{
		foreach (KeyValuePair<string, QTESkill> item in QTESkills)
		{
			item.Value.gameObject.SetActive (false);
		}
	}
	
	/// <summary>
	/// Keyed lookup of the scene's skill components. An unknown key makes the indexers in CreateQTE
	/// and CreateQTETutorial throw KeyNotFoundException.
	/// </summary>
	public Dictionary<string, QTESkill> QTESkills = new Dictionary<string, QTESkill> ();
	Dictionary<string, bool> _QTETutorialSeen = new Dictionary<string, bool> ();
	string _playerPrefsPrefix = "QTETutorial_";
	/// <summary>
	/// Defaults to true, so unless changed in the Inspector every tutorial counts as already shown.
	/// </summary>
	public bool DisableTutorials = true;
	// For instantiating and configuring tutorials
	public bool HasTutorialBeenShown (string name)
	{
		// AlwaysShowTutorials takes precedence over DisableTutorials, and both override the saved
		// flag. The saved-flag lookup throws for a name missing from Start's registrations.
		if (AlwaysShowTutorials)
		{
			return false;
		}
		
		if (DisableTutorials)
		{
			return true;
		}
		
		return _QTETutorialSeen [name];
	}
	
	public bool DisableSkillChecks = false;
	public bool AlwaysShowTutorials = false;
	
	/// <summary>
	/// Debug buttons built with GUILayout, so this only works when called from an OnGUI pass.
	/// Cleave runs for 2, Steal for 1.5 and others for 3. ComboAttack gets no button. Each call
	/// passes a null target.
	/// </summary>
	public void DisplayTestButtons ()
	{
		foreach (KeyValuePair<string, QTESkill> item in QTESkills)
		{
			switch (item.Key)
			{
			case "Cleave":
				if (GUILayout.Button ("Cleave"))
				{
					Instance.CreateQTE (null, 0, "Cleave", null, 0, 2f);
				}
				break;
			case "Steal":
				if (GUILayout.Button (item.Key))
				{
					Instance.CreateQTE (null, 0, item.Key, null, 0, 1.5f);
				}
				break;
			case "ComboAttack":
				break;
			default:
				if (GUILayout.Button (item.Key))
				{
					Instance.CreateQTE (null, 0, item.Key, null, 0, 3f);
				}
				break;
			}
		}
	}
	
	/// <summary>
	/// Same buttons and times as DisplayTestButtons, but each button goes through the tutorial
	/// path.
	/// </summary>
	public void DisplayTestTutorialsButtons ()
	{
		foreach (KeyValuePair<string, QTESkill> item in QTESkills)
		{
			switch (item.Key)
			{
			case "Cleave":
				if (GUILayout.Button ("Cleave"))
				{
					Instance.CreateQTETutorial (null, 0, "Cleave", null, 0, 2f);
				}
				break;
			case "Steal":
				if (GUILayout.Button (item.Key))
				{
					Instance.CreateQTETutorial (null, 0, item.Key, null, 0, 1.5f);
				}
				break;
			case "ComboAttack":
				break;
			default:
				if (GUILayout.Button (item.Key))
				{
					Instance.CreateQTETutorial (null, 0, item.Key, null, 0, 3f);
				}
				break;
			}
		}
	}
	
	// Used for displaying effectiveness information in panel
	public void SetInfoText (string text)
	{
		InfoText.text = text;
	}
	public void ShowInfoText ()
	{
		InfoText.gameObject.SetActive (true);
		InfoText.color = Color.white;
	}
	/// <summary>
	/// Any other result value keeps the label's previous color.
	/// </summary>
	public void ShowInfoText (string text, QTEResult result) // Option 2
	{
		InfoText.gameObject.SetActive (true);
		InfoText.text = text;
		switch (result)
		{
		case QTEResult.FAILED:
			InfoText.color = Color.red;
			break;
		case QTEResult.MIDDLE:
			InfoText.color = Color.yellow;
			break;
		case QTEResult.SUCCESS:
			InfoText.color = Color.green;
			break;
		}
	}
	
	public void ShowInfoText (string text, Color color) // Option 3
	{
		InfoText.gameObject.SetActive (true);
		// Restores full alpha at once, undoing an earlier CrossFadeAlpha fade-out.
		InfoText.CrossFadeAlpha (1, 0, false);
		InfoText.text = text;
		InfoText.color = color;
	}
	
	public void UpdateTimer (float timeLeft, float timeGiven)
	{
		if (!TimerDial.gameObject.activeSelf)
		{
			TimerText.CrossFadeAlpha (1,0.1f,false);
			TimerDial.gameObject.SetActive (true);
		}
		
		// Uses the fill from the previous call, so the color lags one update. A full dial is green
		// and an empty one is red.
		TimerDial.color = Color.Lerp (Color.red, Color.green, TimerDial.fillAmount);
		
		// For example, timeLeft 1.5 with timeGiven 3 shows "1.50" and a half-filled dial. A
		// negative timeLeft is clamped to 0, which hides the dial below.
		timeLeft = Mathf.Clamp (timeLeft, 0, timeGiven);
		TimerText.text = timeLeft.ToString ("0.00");
		TimerDial.fillAmount = Mathf.Max (0, timeLeft / timeGiven);
		
		if (timeLeft == 0)
		{
			TimerText.CrossFadeAlpha (0,0.1f,false);
			TimerDial.gameObject.SetActive (false);
		}
	}
	
	public void ResetInfoTextPosition()
	{
		InfoText.rectTransform.anchoredPosition = InfoTextStartPosition;
	}
	public void ResetTimerPosition ()
	{
		TimerDial.rectTransform.anchoredPosition = TimerStartPosition;
		TimerText.rectTransform.anchoredPosition = TimerStartPosition;
	}
	
	public void SetTimerPosition (Vector2 position)
	{
		TimerDial.rectTransform.anchoredPosition = position;
		TimerText.rectTransform.anchoredPosition = position;
	}
	
	public void ShowTimer ()
	{
		TimerDial.fillAmount = 1;
		TimerDial.gameObject.SetActive (true);
		TimerText.gameObject.SetActive (true);
		TimerDial.CrossFadeAlpha (1,0.1f,false);
		TimerText.CrossFadeAlpha (1, 0.1f, false);
	}
	
	public void HideInfoText ()
	{
		InfoText.gameObject.SetActive (false);
	}
	public void HideTimer ()
	{
		TimerDial.gameObject.SetActive (false);
		TimerText.gameObject.SetActive (false);
	}
	
	/// <summary>
	/// Shows the tutorial backdrop. Only the first time for a key, unless forced, does it mark the
	/// skill as tutorial and persist the seen flag. The previous window is hidden before the top or
	/// bottom window replaces it.
	/// </summary>
	public QTESkill CreateQTETutorial (UpdatedCombatChallengeEntity aimTarget, int priority, string name, QTESkill.QTEFinished newFinished = null, int heroNumber = 0, float time = 2f)
	{
		TutoBackground.gameObject.SetActive (true);
		
		QTESkill skill = QTESkills [name];
		
		if (!HasTutorialBeenShown (name))
		{
			skill.IsShowingTutorial = true;
			// This clears the close flag on the window being replaced below, before the swap.
			TutorialWindow.hasBeenClosed = false;
			
			// Save that this tutorial has been shown before and will just be shown as normal
			_QTETutorialSeen [name] = true;
			PlayerPrefs.SetInt (_playerPrefsPrefix + name, 1);
			PlayerPrefs.Save ();
		}
		
		if (AlwaysShowTutorials)
		{
			skill.IsShowingTutorial = true;
		}
		
		TutorialWindow.gameObject.SetActive (false);
		
		// The bottom window is the default; skills with UseTopTutorialWindow get the top one.
		TutorialWindow = BottomWindow;
		if (skill.UseTopTutorialWindow)
		{
			TutorialWindow = TopWindow;
		}
		
		TutorialPropsParent.SetActive (true);
		TutorialWindow.gameObject.SetActive (true);
		
		skill.Initialize (aimTarget, priority, name, newFinished, heroNumber, time);
		skill.Target = aimTarget;
		return skill;
	}
	
	/// <summary>
	/// Clears any tutorial flag left on the shared skill from an earlier tutorial run, so it plays
	/// as a normal round.
	/// </summary>
	public QTESkill CreateQTE (UpdatedCombatChallengeEntity aimTarget, int priority, string name, QTESkill.QTEFinished newFinished = null, int heroNumber = 0, float time = 2f)
	{
		QTESkill skill = QTESkills [name];
		skill.IsShowingTutorial = false;
		skill.Initialize (aimTarget, priority, name, newFinished, heroNumber, time);
		skill.Target = aimTarget;
		
		// Reveal normal QTE-ui props	
		Background.gameObject.SetActive (true);
		
		return skill;
	}
	
	public void FadeOutUIProps ()
	{
		InfoText.CrossFadeAlpha (0, 0.2f, false);
		TimerDial.CrossFadeAlpha (0, 0.2f, false);
		TimerText.CrossFadeAlpha (0, 0.2f, false);
		HoldFinger.CrossFadeAlpha (0, 0.2f, false);
		HoldFinger2.CrossFadeAlpha (0, 0.2f, false);
		
		SpreadFingers.FadeOut ();
		TapFinger.Hide ();
	}
	
	public void HideTutorialUIProps ()
	{
		HoldFinger.CrossFadeAlpha (0, 0f, false);
		HoldFinger2.CrossFadeAlpha (0, 0f, false);
		
		SpreadFingers.Hide ();
		TapFinger.Hide ();
	}
	
	/// <summary>
	/// Coroutine meant for StartCoroutine. The label fades from full alpha to zero over 1. Failure
	/// shakes it in place, and any other result drifts it upward. Afterwards its position,
	/// visibility and white color are restored.
	/// </summary>
	public IEnumerator ShowResultLabel (QTESkill skill, QTEResult result)
	{
		string resultString = string.Empty;
		InfoText.gameObject.SetActive (true);
		InfoText.CrossFadeAlpha (1, 0f, false);
		if (result == QTEResult.FAILED)
		{
			resultString = LocalizationData.GetRandomIndexData ("QTE_Circle_Failed");
		}
		else
		{
			resultString = LocalizationData.GetRandomIndexData ("QTE_Circle_Success");
		}
		
		switch (result)
		{
		case QTEResult.MIDDLE:
			InfoText.color = Color.yellow;
			break;
		case QTEResult.SUCCESS:
			InfoText.color = Color.green;
			break;
		default:
			InfoText.color = Color.red;
			break;
		}
		
		InfoText.text = resultString;
		float timer = 1;
		InfoText.CrossFadeAlpha (0, timer, false);
		yield return new WaitForSeconds (0.1f);
		float shakeStepSize = 0.01f;
		// The position is captured after the 0.1 wait, so it is this value that gets restored at
		// the end.
		Vector2 InfoTextPosition = InfoText.rectTransform.anchoredPosition;	
		if (result == QTEResult.FAILED)
		{
			StartCoroutine (UIHelper.ShakeCoroutine (InfoText.rectTransform, 5, 0.5f));
		}
		// About 100 steps of 0.01 each. Since each WaitForSeconds lasts at least a frame, the
		// drift usually outlasts the one-unit fade.
		while (timer > 0)
		{
			if (result != QTEResult.FAILED)
			{
				InfoText.rectTransform.Translate (0, 0.5f, 0);
			}
			yield return new WaitForSeconds (shakeStepSize);
			timer -= shakeStepSize;
		}
		
		InfoText.rectTransform.anchoredPosition = InfoTextPosition;
		InfoText.gameObject.SetActive (false);
		InfoText.color = Color.white;
		
		yield break;
	}
	
	public void PlaceInfoTextAbove (RectTransform rect)
	{
		UIHelper.PlaceAboveUIElement (InfoText.rectTransform, rect);
	}
	
	public void PlaceInfoTextAboveTimer ()
	{
		UIHelper.PlaceAboveUIElement (InfoText.rectTransform, TimerDial.rectTransform);
	}
	
	public void PlaceTimerAbove (RectTransform rect)
	{
		UIHelper.PlaceAboveUIElement (TimerDial.rectTransform, rect);
		// The text is placed at the dial's new position, keeping the two stacked.
		TimerText.rectTransform.anchoredPosition = TimerDial.rectTransform.anchoredPosition;
	}
	
	[Header ("Tutorial")]
	public GameObject TutorialPropsParent;
	
	/// <summary>
	/// The currently active tutorial window; CreateQTETutorial switches it to BottomWindow or
	/// TopWindow.
	/// </summary>
	public QTETutorialWindow TutorialWindow;
	public QTETutorialWindow BottomWindow;
	public QTETutorialWindow TopWindow;
	
	public Image HoldFinger;
	public Image HoldFinger2;
	public TapFinger TapFinger;
	public TapFinger TapFinger2;
	public SpreadFingers SpreadFingers;
	
	#region QTE Skills
	
	// Public Hierarchy references for variables: Begin
	
	// Misc QTE
	
	[Header ("Misc QTE")]
	public QTETapCircle TapCircle;
	
	public QTESpreadToScale Taunt;
	
	// Nate QTE
	
	[Header ("Nate QTE")]
	public QTESlider Cleave;
	public QTESlider Cheer;
	public QTESpreadToScale Protect;
	public QTEMultipleTap ShieldBash;
	public QTETapCircle HitWeakSpot;
	public QTETimerBar CrystalWave;
	public QTETimerBar CrystalBarrier;
	public QTEClockTap ActiveDisarm;
	public QTEClockTap CounterDisarm;
	public QTEOptions Negotiate;
	public QTEForgive Forgive;
	
	// Tlob Skills
	[Header ("Tlob Skills")]
	public QTEDotClicking Heal;
	public QTEPatternTracing MagicShield;
	public QTEMultipleTap Burst;
	public QTEOptions Empathy;
	
	// Mya Skills
	[Header ("Mya Skills")]
	public QTESlider MyaCleave;
	public QTEPatternTracing Charm;
	public QTESteal Steal;
	public QTEClockTap SmokeBomb;
	public QTETimerBar Smash;
	
	// K-kan Skills
	[Header ("K-kan Skills")]
	public QTEMultipleTap DrainLife;
	public QTEThorns Thorns;

	// Rush, Silence and Daze skills
	[Header ("Rush, Silence and Daze")]
	public QTETapCircle Rush;
	public QTETapCircle Silence;
	public QTETimerBar Daze;
	// Public Hierarchy references for variables: End
	#endregion
}
