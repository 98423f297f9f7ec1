/*
 * Runs a three-choice quick-time event in which one button shows a random localized success line
 * and the other two show failure lines. A click sets Result and starts DisplayResultAnimation,
 * which fades the unchosen choices, swaps the portrait to the success or failure image, then calls
 * OnFinished. Initialize stores the enemy type used to build Negotiate localization keys before
 * calling Reset, which rewires the buttons through SetupText and restores portraits, text colour
 * and interactability. DisplayPerfectLoop plays a scripted tutorial win and then moves a finger
 * hint over random choices until the tutorial window closes.
 */
using UnityEngine.UI;

public class QTEOptions : QTESkill
{
	/// <summary>
	/// The order of these values matches the indices passed to TryPlaySoundClip: 0 on failure, 1 on
	/// a click and 2 on success.
	/// </summary>
	private enum Sounds
	{
		Fail,
		Tap,
		Success
	}

	/// <summary>
	/// Options, Arrows and Texts are indexed in parallel. SetupText and the tutorial loop use
	/// indices 0 to 2, and DisplayResultAnimation reads Texts at each Arrows index, so Texts needs
	/// at least as many entries as Arrows.
	/// </summary>
	public Button[] Options;

	public Image[] Arrows;

	public global::UnityEngine.GameObject InfoTextLocation;

	public global::UnityEngine.GameObject PortraitStart;

	public global::UnityEngine.GameObject PortraitSuccess;

	public global::UnityEngine.GameObject PortraitFailure;

	public global::UnityEngine.UI.Text[] Texts;

	/// <summary>
	/// Set in Initialize and read only to extend Negotiate localization keys.
	/// </summary>
	private UpdatedCombatChallengeEntity.Type _enemyTargetType;

	public string OptionDataKey;

	private bool _isInitialized;

	private int _correctAnswerIndex = -1;

	private global::System.Collections.Generic.List<string>[] optionsData = new global::System.Collections.Generic.List<string>[2];

	public override void SetLocalizationText()
	{
		base.SetLocalizationText();
	}

	private string GetRandomWrongString()
	{
		// With OptionDataKey "Negotiate" and a Guard target the key becomes
		// "QTE_Negotiate_Fail_Guard". Any other OptionDataKey, say "X", stays "QTE_X_Fail".
		string key = "QTE_" + OptionDataKey + "_Fail";
		if (OptionDataKey == "Negotiate")
		{
			key = key + "_" + global::System.Enum.GetName(typeof(UpdatedCombatChallengeEntity.Type), _enemyTargetType);
		}
		// Integer Random.Range excludes its upper bound, so the index falls between 0 and count
		// minus 1.
		return LocalizationData.GetIndexData(key, global::UnityEngine.Random.Range(0, LocalizationData.GetIndexCount(key)));
	}

	private string GetRandomCorrectString()
	{
		string key = "QTE_" + OptionDataKey + "_Success";
		if (OptionDataKey == "Negotiate")
		{
			key = key + "_" + global::System.Enum.GetName(typeof(UpdatedCombatChallengeEntity.Type), _enemyTargetType);
		}
		string result = LocalizationData.GetIndexData(key, global::UnityEngine.Random.Range(0, LocalizationData.GetIndexCount(key)));
		return result;
	}

	private void OptionClicked(bool correct, int index)
	{
		// Clicks are ignored while the tutorial runs, because DisplayPerfectLoop sets Result
		// itself.
		if (!IsShowingTutorial)
		{
			// Result must be set before the coroutine starts, because DisplayResultAnimation reads
			// it after its waits to choose the sound and the portrait.
			Result = ((!correct) ? QTEResult.FAILED : QTEResult.SUCCESS);
			TryPlaySoundClip(1);
			StartCoroutine(DisplayResultAnimation(correct, index));
		}
	}

	private global::System.Collections.IEnumerator DisplayResultAnimation(bool correct, int chosenIndex)
	{
		Button[] options = Options;
		
		foreach (Button obj in options)
		{
			// The chosen button stays interactable and visible. Every other button is disabled and
			// faded out over 0.2 s.
			if (obj != Options[chosenIndex])
			{
				obj.interactable = false;
				obj.image.CrossFadeAlpha(0f, 0.2f, ignoreTimeScale: false);
			}
		}
		int j = 0;
		// The arrow and text of each unchosen index fade out. The chosen arrow stays until the end
		// of the animation.
		while (j < Arrows.Length)
		{
			if (chosenIndex != j)
			{
				Arrows[j].CrossFadeAlpha(0f, 0.1f, ignoreTimeScale: false);
				Texts[j].CrossFadeAlpha(0f, 0.2f, ignoreTimeScale: false);
			}
			j++;
		}
		// The two waits add up to a 1.5 s pause before the verdict is shown.
		yield return new global::UnityEngine.WaitForSeconds(0.5f);
		yield return new global::UnityEngine.WaitForSeconds(1f);
		if (Result == QTEResult.FAILED)
		{
			TryPlaySoundClip(0);
			// The verdict portraits fade in ignoring time scale, while the start portrait fades
			// with scaled time.
			PortraitFailure.GetComponent<Image>().CrossFadeAlpha(1f, 0.1f, ignoreTimeScale: true);
		}
		else
		{
			TryPlaySoundClip(2);
			PortraitSuccess.GetComponent<Image>().CrossFadeAlpha(1f, 0.1f, ignoreTimeScale: true);
		}
		PortraitStart.GetComponent<Image>().CrossFadeAlpha(0f, 0.2f, ignoreTimeScale: false);
		// From the click to OnFinished this takes about 2.2 s: 1.5 s, then 0.7 s.
		yield return new global::UnityEngine.WaitForSeconds(0.7f);
		Arrows[chosenIndex].CrossFadeAlpha(0f, 0.1f, ignoreTimeScale: false);
		OnFinished();
	}

	public override global::System.Collections.IEnumerator DisplayPerfectLoop()
	{
		global::UnityEngine.UI.Image holdFinger = InstancedMonoBehaviour<QTEHandler>.Instance.HoldFinger;
		TapFinger tapFinger = InstancedMonoBehaviour<QTEHandler>.Instance.TapFinger;
		global::UnityEngine.Vector2 anchoredPos = new global::UnityEngine.Vector2(base.rectTransform.anchoredPosition.x, 0f);
		holdFinger.gameObject.SetActive(true);
		// Only the z angle changes, to 55 degrees; the other axes keep their current values.
		global::UnityEngine.Vector3 rot = holdFinger.rectTransform.rotation.eulerAngles;
		rot.z = 55f;
		holdFinger.rectTransform.eulerAngles = rot;
		holdFinger.CrossFadeAlpha(1f, 0.1f, ignoreTimeScale: false);
		// Result is forced to success so that ShowResult presents a win in the tutorial.
		Result = QTEResult.SUCCESS;
		yield return StartCoroutine(CoroutineTutorialPause(0.5f));
		holdFinger.CrossFadeAlpha(0f, 0.1f, ignoreTimeScale: false);
		yield return StartCoroutine(CoroutineTutorialPause(0.4f));
		StartCoroutine(tapFinger.ShowTapCoroutine(holdFinger.rectTransform.anchoredPosition));
		ShowResult();
		Button[] options = Options;
		foreach (Button button in options)
		{
			Button b = button;
			// The buttons are disabled 0.2 s later through LAHelpers.ExecuteIn. Each delegate
			// captures b, the button of its own iteration.
			LAHelpers.ExecuteIn(0.2f, delegate
			{
				b.interactable = false;
			});
		}
		yield return StartCoroutine(CoroutineTutorialPause(2f));
		// If the window is still open after the 2 s pause, Reset reshuffles the texts and
		// re-enables the buttons, and the finger returns to the centre.
		if (!InstancedMonoBehaviour<QTEHandler>.Instance.TutorialWindow.hasBeenClosed)
		{
			Reset();
			holdFinger.rectTransform.anchoredPosition = global::UnityEngine.Vector2.zero;
			holdFinger.gameObject.SetActive(true);
			holdFinger.CrossFadeAlpha(1f, 0.1f, ignoreTimeScale: false);
		}
		yield return new global::UnityEngine.WaitForEndOfFrame();
		while (!InstancedMonoBehaviour<QTEHandler>.Instance.TutorialWindow.hasBeenClosed)
		{
			holdFinger.rectTransform.anchoredPosition = global::UnityEngine.Vector2.zero;
			// Random.Range(0, 3) yields 0, 1 or 2, so at least three Options are required.
			int index = global::UnityEngine.Random.Range(0, 3);
			global::UnityEngine.Vector2 destination = new global::UnityEngine.Vector2(0f, 0f);
			// The target is the option's offset from this component's world position, shifted 20
			// units left. Each pass starts from the zero position.
			destination.x = Options[index].image.rectTransform.position.x - base.rectTransform.position.x - 20f;
			destination.y = Options[index].image.rectTransform.position.y - base.rectTransform.position.y;
			yield return StartCoroutine(UIHelper.MoveToCoroutine(holdFinger.rectTransform, destination, 0.75f, -1f, 0f));
		}
		// Once the window closes, the UI fades out and the object deactivates 0.5 s later.
		FadeOut();
		InstancedMonoBehaviour<QTEHandler>.Instance.FadeOutUIProps();
		yield return new global::UnityEngine.WaitForSeconds(0.5f);
		base.gameObject.SetActive(value: false);
	}

	protected override void FadeOut()
	{
		base.FadeOut();
		// A duration of 0 hides all three portraits immediately, in addition to the base fade.
		PortraitStart.GetComponent<Image>().CrossFadeAlpha(0f, 0f, ignoreTimeScale: false);
		PortraitFailure.GetComponent<Image>().CrossFadeAlpha(0f, 0f, ignoreTimeScale: false);
		PortraitSuccess.GetComponent<Image>().CrossFadeAlpha(0f, 0f, ignoreTimeScale: false);
	}

	protected override void OnFinished()
	{
		base.OnFinished();
		Button[] options = Options;
		foreach (Button button in options)
		{
			Button b = button;
			// The buttons are disabled after 0.5 s, while the portraits below are hidden at once.
			LAHelpers.ExecuteIn(0.5f, delegate
			{
				b.interactable = false;
			});
		}
		PortraitStart.GetComponent<Image>().CrossFadeAlpha(0f, 0f, ignoreTimeScale: false);
		PortraitFailure.GetComponent<Image>().CrossFadeAlpha(0f, 0f, ignoreTimeScale: false);
		PortraitSuccess.GetComponent<Image>().CrossFadeAlpha(0f, 0f, ignoreTimeScale: false);
	}

	protected override void AddUIElements()
	{
		// Collects every button image, text and arrow into the inherited uiElements list.
		Button[] options = Options;
		foreach (Button button in options)
		{
			uiElements.Add(button.image);
		}
		global::UnityEngine.UI.Text[] texts = Texts;
		foreach (global::UnityEngine.UI.Text item in texts)
		{
			uiElements.Add(item);
		}
		for (int j = 0; j < Arrows.Length; j++)
		{
			uiElements.Add(Arrows[j]);
		}
	}

	/// <summary>
	/// The correct slot is drawn first, then one wrong slot at random, and the last remaining index
	/// gets the other wrong text. The listeners of the previous round are removed first.
	/// </summary>
	private void SetupText()
	{
		foreach (Button option in Options)
		{
			option.onClick.RemoveAllListeners();
		}
		// Example: if 1 is drawn as the correct slot, the list becomes {0, 2}. If 2 is then drawn
		// as the first wrong slot, only 0 remains for badOption2.
		global::System.Collections.Generic.List<int> list = new global::System.Collections.Generic.List<int>(new int[3] { 0, 1, 2 });
		int goodOption = list[global::UnityEngine.Random.Range(0, list.Count)];
		list.Remove(goodOption);
		Texts[goodOption].text = GetRandomCorrectString();
		// The delegate captures the local goodOption, so each handler reports its own fixed index.
		Options[goodOption].onClick.AddListener(delegate
		{
			OptionClicked(true, goodOption);
		});
		// Each retry loop below is capped at 1000 draws, so it cannot spin forever when few
		// strings exist.
		int attempts = 0;
		int badOption = list[global::UnityEngine.Random.Range(0, list.Count)];
		Texts[badOption].text = GetRandomWrongString();
		do
		{
			Texts[badOption].text = GetRandomWrongString();
			attempts++;
		}
		while (!(Texts[badOption].text != Texts[badOption].text) && attempts < 1000);
		list.Remove(badOption);
		int badOption2 = list[0];
		Options[badOption].onClick.AddListener(delegate
		{
			OptionClicked(false, badOption);
		});
		Options[badOption2].onClick.AddListener(delegate
		{
			OptionClicked(false, badOption2);
		});
		attempts = 0;
		// The second wrong text is redrawn until it differs from the first. If the key has only
		// one entry, both wrong slots end up showing it after 1000 draws.
		do
		{
			Texts[badOption2].text = GetRandomWrongString();
			attempts++;
		}
		while (!(Texts[badOption2].text != Texts[badOption].text) && attempts < 1000);
	}

	public override void Reset()
	{
		base.Reset();
		// SetupText removes the old listeners before adding three new ones, so repeated Resets
		// never stack handlers.
		SetupText();
		PortraitStart.GetComponent<Image>().CrossFadeAlpha(1f, 0f, ignoreTimeScale: false);
		PortraitFailure.GetComponent<Image>().CrossFadeAlpha(0f, 0f, ignoreTimeScale: false);
		PortraitSuccess.GetComponent<Image>().CrossFadeAlpha(0f, 0f, ignoreTimeScale: false);
		global::UnityEngine.UI.Text[] texts = Texts;
		foreach (global::UnityEngine.UI.Text text in texts)
		{
			// Colour and alpha are set to black instantly, undoing the text fades from
			// DisplayResultAnimation.
			text.CrossFadeColor(global::UnityEngine.Color.black, 0f, ignoreTimeScale: false, useAlpha: true);
		}
		Button[] options = Options;
		foreach (Button button in options)
		{
			// Re-enables the buttons disabled by DisplayResultAnimation, OnFinished or the
			// tutorial.
			button.interactable = true;
		}
	}

	public override void Initialize(UpdatedCombatChallengeEntity target, int calculateCritChance, string id, QTESkill.QTEFinished onQTEFinished, int soundNum, float timeToRun)
	{
		// base.Initialize runs first so that Target is available to the line below.
		base.Initialize(target, calculateCritChance, id, onQTEFinished, soundNum, timeToRun);
		// With no target, Guard, a humanoid type that Negotiate works on, is used so the Negotiate key still resolves.
		_enemyTargetType = ((!(Target == null)) ? Target.type : UpdatedCombatChallengeEntity.Type.Guard);
		// Reset must come after _enemyTargetType is set, because SetupText builds Negotiate keys
		// from it.
		Reset();
		// The info text is placed above the middle option, then shifted by this component's
		// anchored position.
		UIHelper.PlaceAboveUIElement(InstancedMonoBehaviour<QTEHandler>.Instance.InfoText.rectTransform, Options[1].image.rectTransform);
		InstancedMonoBehaviour<QTEHandler>.Instance.InfoText.rectTransform.anchoredPosition += base.rectTransform.anchoredPosition;
	}
}
