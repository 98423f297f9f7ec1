/*
 * Shows multi-page tutorial entries from the tutorial database in a panel, one entry at a time.
 * StartTutorialEntry looks an entry up by ID and skips it if it is one-time and already shown.
 * Otherwise it marks the entry shown, hides the challenge GUI, clears the menu's ButtonsDisplayed
 * and renders page one. NextPage and PreviousPage step through the pages, and stepping past the
 * last page calls Close, which notifies the level script, restores the challenge GUI, runs the
 * callback and hides the box. Displaying is true while an entry is open, and the tap hint checks
 * it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TutorialBox : InstancedMonoBehaviour<TutorialBox>
{
	public string TestEntry = "Welcome";

	public UIPanel Panel;

	public UILabel Label;

	public UILabel PageLabel;

	public List<TutorialBox.TutorialEntry> Entries;

	/// <summary>
	/// Holds the open entry, or null when none is open; Displaying and the early returns in
	/// NextPage, Close and the first StartTutorialEntry all check it.
	/// </summary>
	private TutorialEntryDatabase.TutorialEntry currentEntry;

	public UITexture Image;

	private int currentPage;

	public GameObject PrevButton;

	public GameObject NextButton;

	public AudioClip PlaySoundOnOpen;

	public Action OnFinished;

	public bool Displaying
	{
		get
		{
			return this.currentEntry != null;
		}
	}

	private void Start()
	{
		this.Panel.alpha = 0f;
		this.currentEntry = null;
		this.currentPage = 0;
		TutorialBox instance = InstancedMonoBehaviour<TutorialBox>.Instance;
	}

	public void NextPage()
	{
		if (this.currentEntry == null)
		{
			return;
		}
		// With 3 pages, advancing from index 2 reaches 3, which closes the box instead of
		// rendering a page.
		this.currentPage++;
		if (this.currentPage >= this.currentEntry.Pages.Count)
		{
			this.Close();
		}
		else
		{
			this.Set();
			this.UpdateButtons();
		}
	}

	public void PreviousPage()
	{
		// Clamps at page 0, so going back on the first page just re-renders it.
		this.currentPage--;
		if (this.currentPage <= 0)
		{
			this.currentPage = 0;
		}
		this.Set();
		this.UpdateButtons();
	}

	/// <summary>
	/// NextButton is not toggled, because Next on the last page closes the box.
	/// </summary>
	private void UpdateButtons()
	{
		if (this.currentPage == 0)
		{
			this.PrevButton.SetActive(false);
		}
		else
		{
			this.PrevButton.SetActive(true);
		}
	}

	public void Close()
	{
		if (this.currentEntry == null)
		{
			return;
		}
		// Sent while currentEntry still holds the ID; the default SendMessage options require a
		// receiver.
		InstancedMonoBehaviour<LevelScript>.Instance.SendMessage("TutorialFinished", this.currentEntry.ID);
		if (InstancedMonoBehaviour<ChallengeGUI>.Instance != null)
		{
			InstancedMonoBehaviour<ChallengeGUI>.Instance.gameObject.SetActive(true);
		}
		Debug.Log("test tutorial has been shown : " + this.currentEntry.HasBeenShown);
		// Cleared before the callback runs, so Displaying is already false inside it.
		this.currentEntry = null;
		if (this.OnFinished != null)
		{
			this.OnFinished();
		}
		this.OnFinished = null;
		TweenAlpha.Begin(this.Panel.gameObject, 0.2f, 0f);
		Debug.Log("Ended");
		base.gameObject.SetActive(false);
		GameObject gameObject = GameObject.Find("TapReminderManager");
		if (gameObject != null)
		{
			TapCircleReminder component = gameObject.GetComponent<TapCircleReminder>();
			component.setRunTimer(true);
		}
	}

	private void Set()
	{
		// Page text comes from localization data keyed by the database prefix plus the entry ID,
		// using the page's LocalizationIndex; the counter shows 2/5 on the second of five pages.
		string indexData = LocalizationData.GetIndexData(InstancedMonoBehaviour<TutorialEntryDatabase>.Instance.LocalizationPrefix + this.currentEntry.ID, this.currentEntry.Pages[this.currentPage].LocalizationIndex);
		this.Label.text = indexData;
		this.PageLabel.text = (this.currentPage + 1).ToString() + "/" + this.currentEntry.Pages.Count;
		this.Image.mainTexture = this.currentEntry.Pages[this.currentPage].Texture;
	}

	public void StartTutorialEntry(string id, Action onFinished = null)
	{
		// Ignored while another entry is open; the request is dropped, not queued.
		if (this.currentEntry != null)
		{
			return;
		}
		Debug.Log("Wasnt null");
		// Finds the first non-null entry with a matching ID.
		TutorialEntryDatabase.TutorialEntry tutorialEntry = InstancedMonoBehaviour<TutorialEntryDatabase>.Instance.Entries.Find((TutorialEntryDatabase.TutorialEntry t) => t != null && t.ID == id);
		if (InstancedMonoBehaviour<ChallengeGUI>.Instance != null)
		{
			// The challenge GUI is hidden after 0.05 seconds, only if an entry is still open then.
			LAHelpers.ExecuteIn(0.05f, delegate
			{
				if (this.currentEntry != null)
				{
					InstancedMonoBehaviour<ChallengeGUI>.Instance.gameObject.SetActive(false);
				}
			}, null);
		}
		InstancedMonoBehaviour<GameMenu>.Instance.ButtonsDisplayed = false;
		this.currentEntry = tutorialEntry;
		Debug.Log("current entry : " + this.currentEntry);
		// A one-time entry that was already shown is skipped: the challenge GUI comes back, but
		// ButtonsDisplayed stays false and onFinished is not called.
		if (this.currentEntry.OneTimeShow && this.currentEntry.HasBeenShown)
		{
			Debug.Log("shown before");
			this.currentEntry = null;
			if (InstancedMonoBehaviour<ChallengeGUI>.Instance != null)
			{
				InstancedMonoBehaviour<ChallengeGUI>.Instance.gameObject.SetActive(true);
			}
			return;
		}
		base.gameObject.SetActive(true);
		this.OnFinished = onFinished;
		this.currentPage = 0;
		// Marked as shown as soon as it opens, so a one-time entry counts as seen even if it is
		// closed on page one.
		this.currentEntry.HasBeenShown = true;
		this.Set();
		this.UpdateButtons();
		TweenAlpha.Begin(this.Panel.gameObject, 0.5f, 1f);
		InstancedMonoBehaviour<SoundManager>.Instance.GetManager("UI").PlayClip(this.PlaySoundOnOpen, 0.25f);
		Debug.Log("fade");
		Debug.Log("current entry pages : " + this.currentEntry.Pages.Count);
	}

	/// <summary>
	/// Works like the other overload but has no open-entry guard and no callback. It hides the
	/// challenge GUI at once instead of after 0.05 s and reports through played whether the entry
	/// was shown.
	/// </summary>
	public void StartTutorialEntry(string id, out bool played)
	{
		Debug.Log("Starting");
		played = true;
		TutorialEntryDatabase.TutorialEntry tutorialEntry = InstancedMonoBehaviour<TutorialEntryDatabase>.Instance.Entries.Find((TutorialEntryDatabase.TutorialEntry t) => t != null && t.ID == id);
		if (InstancedMonoBehaviour<ChallengeGUI>.Instance != null)
		{
			InstancedMonoBehaviour<ChallengeGUI>.Instance.gameObject.SetActive(false);
		}
		this.currentEntry = tutorialEntry;
		InstancedMonoBehaviour<GameMenu>.Instance.ButtonsDisplayed = false;
		if (this.currentEntry.OneTimeShow && this.currentEntry.HasBeenShown)
		{
			this.currentEntry = null;
			played = false;
			Debug.Log("ending");
			if (InstancedMonoBehaviour<ChallengeGUI>.Instance != null)
			{
				InstancedMonoBehaviour<ChallengeGUI>.Instance.gameObject.SetActive(true);
			}
		}
		else
		{
			base.gameObject.SetActive(true);
			this.currentPage = 0;
			this.currentEntry.HasBeenShown = true;
			this.Set();
			this.UpdateButtons();
			TweenAlpha.Begin(this.Panel.gameObject, 0.5f, 1f);
			InstancedMonoBehaviour<SoundManager>.Instance.GetManager("UI").PlayClip(this.PlaySoundOnOpen, 0.25f);
		}
	}

	private void UpdateWidth(float value)
	{
	}

	public TutorialEntryDatabase.TutorialEntry GetTutorialById(string firstchallengetarget)
	{
		TutorialEntryDatabase.TutorialEntry tutorialEntry = InstancedMonoBehaviour<TutorialEntryDatabase>.Instance.Entries.Find((TutorialEntryDatabase.TutorialEntry t) => t.ID == firstchallengetarget);
		return tutorialEntry;
	}

	[Serializable]
	public class TutorialEntry
	{
		public string Id;

		public bool HasBeenShown;

		public List<TutorialBox.TutorialEntryPage> Entries;

		public bool OneTimeShow = true;
	}

	[Serializable]
	public class TutorialEntryPage
	{
		[TextAreaT(25, "")]
		public string TutorialText;

		[TextAreaT(25, "")]
		public string TutorialTextFrench;

		[TextAreaT(25, "")]
		public string TutorialTextGerman;

		[TextAreaT(25, "")]
		public string TutorialTextItalian;

		[TextAreaT(25, "")]
		public string TutorialTextSpanish;

		[HideInInspector]
		public string PageName = "Page";

		public Texture Image;

		/// <summary>
		/// Maps a language code to its text field; unrecognised codes fall back to TutorialText.
		/// </summary>
		public string GetTutorialText(string currentLanguage)
		{
			switch (currentLanguage)
			{
			case "ENG":
				return this.TutorialText;
			case "FR":
				return this.TutorialTextFrench;
			case "GER":
				return this.TutorialTextGerman;
			case "ITA":
				return this.TutorialTextItalian;
			case "SPA":
				return this.TutorialTextSpanish;
			default:
				return this.TutorialText;
			}
		}
	}
}
