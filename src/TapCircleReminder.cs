/*
 * Shows tap-circle markers at set positions when the player idles too long on their own turn in a
 * configured challenge. Start subscribes to the ChallengeObserver events. Instance_Started finds
 * the settings for the challenge and creates hidden markers, and Update then advances an idle
 * timer during player turns. When the timer reaches the delay, stop is cleared and displayReminder
 * shows the armed markers until a player ability selection or the challenge end sets stop again.
 * Ability, turn and damage events decide per character whether its marker may show, and
 * Instance_Ended destroys the markers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TapCircleReminder : MonoBehaviour
{
	/// <summary>
	/// Per-challenge settings, matched against challenge.name. A SpecialTimeDelay above zero
	/// replaces DefaultTimeDelay when that challenge starts, and Tutorial keeps the idle timer
	/// halted until a new player turn.
	/// </summary>
	[Serializable]
	public class DataTapCircleReminder
	{
		public string ChallengeName;

		public bool Tutorial;

		public List<CharactersReminder> RemindersForTheChallenge;

		public float SpecialTimeDelay = -1f;
	}

	/// <summary>
	/// One marker per character, matched by CharactersName against the entity's Name. toActivate
	/// says whether the marker shows at the next reminder, and alive keeps dead characters from
	/// being re-armed at a new turn.
	/// </summary>
	[Serializable]
	public class CharactersReminder
	{
		private GameObject reminderObj;

		private bool toActivate = true;

		private bool alive = true;

		public string CharactersName;

		public Vector3 ReminderPosition;

		public void setReminderObject(GameObject o)
		{
			reminderObj = o;
		}

		public GameObject getReminderObject()
		{
			return reminderObj;
		}

		/// <summary>
		/// Unity's bool conversion skips a marker that is missing or already destroyed.
		/// </summary>
		public void destroyReminderObject()
		{
			if ((bool)reminderObj)
			{
				UnityEngine.Object.Destroy(reminderObj);
			}
		}

		/// <summary>
		/// The marker must exist; Instance_Started creates it before the reminder logic calls this.
		/// </summary>
		public void activeObject(bool o)
		{
			reminderObj.SetActive(o);
		}

		public void setToActivate(bool o)
		{
			toActivate = o;
		}

		public bool getToActivate()
		{
			return toActivate;
		}

		public void setAlive(bool o)
		{
			alive = o;
		}

		public bool getAlive()
		{
			return alive;
		}
	}

	/// <summary>
	/// Prefab cloned at each ReminderPosition with no rotation.
	/// </summary>
	public GameObject TapCircleObject;

	/// <summary>
	/// Seconds of player-turn idle time before the markers appear. Any positive SpecialTimeDelay
	/// overwrites it, and the new value stays for later challenges.
	/// </summary>
	public float DefaultTimeDelay;

	public List<DataTapCircleReminder> Reminders;

	/// <summary>
	/// True while displayReminder runs, so Update never starts a second copy.
	/// </summary>
	private bool isRunning;

	private float timer;

	/// <summary>
	/// Starts true, is cleared when the timer fires, and is set again by a player ability selection
	/// or the challenge end, which hides the markers.
	/// </summary>
	private bool stop = true;

	/// <summary>
	/// -1 means no configured challenge is active, and Update does nothing.
	/// </summary>
	private int challengeIndex = -1;

	private bool resetTimer = true;

	private bool runTimer = true;

	private bool playerTurn = true;

	public void setStop(bool o)
	{
		stop = o;
	}

	public void setRunTimer(bool o)
	{
		runTimer = o;
	}

	public void setResetTimer(bool o)
	{
		resetTimer = o;
	}

	private void Start()
	{
		InstancedMonoBehaviour<ChallengeObserver>.Instance.Started += Instance_Started;
		InstancedMonoBehaviour<ChallengeObserver>.Instance.Ended += Instance_Ended;
		InstancedMonoBehaviour<ChallengeObserver>.Instance.NewTurn += Instance_New_Turn;
		InstancedMonoBehaviour<ChallengeObserver>.Instance.AbilitySelected += Instance_Ability_Selected;
		InstancedMonoBehaviour<ChallengeObserver>.Instance.PostDamageDone += Instance_Damage_Done;
	}

	private void Update()
	{
		// On the player's turn the timer advances; on the enemy's turn it is held at zero. For
		// example, a DefaultTimeDelay of 5 at 0.02 s per frame fires after 250 player-turn frames.
		if (challengeIndex != -1)
		{
			if (playerTurn)
			{
				handleTimer();
				if (!isRunning && !stop)
				{
					StartCoroutine(displayReminder());
				}
			}
			else if (timer != 0f)
			{
				timer = 0f;
				resetTimer = false;
			}
		}
	}

	private IEnumerator displayReminder()
	{
		isRunning = true;
		for (int i = 0; i < Reminders[challengeIndex].RemindersForTheChallenge.Count; i++)
		{
			if (Reminders[challengeIndex].RemindersForTheChallenge[i].getToActivate())
			{
				Reminders[challengeIndex].RemindersForTheChallenge[i].activeObject(true);
			}
		}
		// Markers stay shown until stop is set. Then all of them are hidden, unless the challenge
		// has ended and they were already destroyed.
		while (!stop)
		{
			yield return new WaitForEndOfFrame();
		}
		if (challengeIndex != -1)
		{
			for (int j = 0; j < Reminders[challengeIndex].RemindersForTheChallenge.Count; j++)
			{
				Reminders[challengeIndex].RemindersForTheChallenge[j].activeObject(false);
			}
		}
		isRunning = false;
	}

	private void handleTimer()
	{
		// A pending reset is used up first, so a timer restarted this frame counts from zero.
		if (resetTimer)
		{
			timer = 0f;
			resetTimer = false;
		}
		if (runTimer)
		{
			timer += Time.deltaTime;
			// When the delay is reached, the timer halts and a reset is queued, so the markers
			// stay shown until something sets stop again.
			if (timer >= DefaultTimeDelay)
			{
				stop = false;
				runTimer = false;
				resetTimer = true;
			}
		}
	}

	private void Instance_Ended(Challenge obj, ChallengeOutcome outcome)
	{
		stop = true;
		runTimer = false;
		resetTimer = true;
		StopCoroutine(displayReminder());
		StopCoroutine("checkExecutingAction");
		// Destroying the markers and clearing the index means the next start creates fresh
		// markers.
		if (challengeIndex != -1)
		{
			for (int i = 0; i < Reminders[challengeIndex].RemindersForTheChallenge.Count; i++)
			{
				Reminders[challengeIndex].RemindersForTheChallenge[i].destroyReminderObject();
			}
			challengeIndex = -1;
		}
	}

	/// <summary>
	/// Scans for the first entry with that name and, on a match, also stores its index in
	/// challengeIndex. With three entries and no match, index ends at 3 and -1 is returned.
	/// </summary>
	public int GetIndexOfChallenge(string challengeName)
	{
		int index = 0;
		foreach (DataTapCircleReminder reminder in Reminders)
		{
			if (reminder.ChallengeName == challengeName)
			{
				challengeIndex = index;
				break;
			}
			index++;
		}
		if (index >= Reminders.Count)
		{
			index = -1;
		}
		return index;
	}

	private void Instance_Started(Challenge challenge, bool beforeInitialization)
	{
		string name = challenge.name;
		challengeIndex = GetIndexOfChallenge(name);
		if (challengeIndex == -1)
		{
			return;
		}
		for (int i = 0; i < Reminders[challengeIndex].RemindersForTheChallenge.Count; i++)
		{
			// Only missing markers are created. A destroyed marker compares equal to null in
			// Unity, so markers removed at the last end are recreated here, hidden.
			if (Reminders[challengeIndex].RemindersForTheChallenge[i].getReminderObject() == null)
			{
				Reminders[challengeIndex].RemindersForTheChallenge[i].setReminderObject((GameObject)UnityEngine.Object.Instantiate(TapCircleObject, Reminders[challengeIndex].RemindersForTheChallenge[i].ReminderPosition, Quaternion.identity));
				Reminders[challengeIndex].RemindersForTheChallenge[i].setToActivate(true);
				Reminders[challengeIndex].RemindersForTheChallenge[i].setAlive(true);
				Reminders[challengeIndex].RemindersForTheChallenge[i].activeObject(false);
			}
		}
		if (Reminders[challengeIndex].SpecialTimeDelay > 0f)
		{
			DefaultTimeDelay = Reminders[challengeIndex].SpecialTimeDelay;
		}
		resetTimer = true;
		playerTurn = true;
		// Tutorial challenges start with the timer halted; a later player turn or setRunTimer
		// starts it again.
		if (Reminders[challengeIndex].Tutorial)
		{
			runTimer = false;
		}
		else
		{
			runTimer = true;
		}
	}

	private void Instance_New_Turn(Challenge obj, bool isPlayerTurn)
	{
		if (challengeIndex == -1)
		{
			return;
		}
		// Each new turn re-arms the markers of living characters, including those switched off
		// after using all their actions.
		for (int i = 0; i < Reminders[challengeIndex].RemindersForTheChallenge.Count; i++)
		{
			if (Reminders[challengeIndex].RemindersForTheChallenge[i].getAlive())
			{
				Reminders[challengeIndex].RemindersForTheChallenge[i].setToActivate(true);
			}
		}
		playerTurn = isPlayerTurn;
		if (playerTurn)
		{
			runTimer = true;
		}
	}

	private void Instance_Ability_Selected(Challenge arg1, AbilityContext arg2)
	{
		if (!arg2.NewCaster.OnPlayerTeam)
		{
			return;
		}
		// Any player ability selection hides shown markers and restarts the idle count. The timer
		// itself resumes only once checkExecutingAction finishes.
		stop = true;
		resetTimer = true;
		if (challengeIndex == -1)
		{
			return;
		}
		for (int i = 0; i < Reminders[challengeIndex].RemindersForTheChallenge.Count; i++)
		{
			if (Reminders[challengeIndex].RemindersForTheChallenge[i].CharactersName == arg2.NewCaster.Name)
			{
				StartCoroutine(checkExecutingAction(arg2.Challenge, arg2.NewCaster, i));
				break;
			}
		}
	}

	/// <summary>
	/// Waits for the current context to finish and for the challenge to stop executing, plus 0.2 s.
	/// It then switches off this character's marker if the character has no actions left, and lets
	/// the timer run again.
	/// </summary>
	private IEnumerator checkExecutingAction(UpdatedCombatChallenge challenge, UpdatedCombatChallengeEntity entity, int index)
	{
		while (challenge.getCurrentContext() != null && !challenge.getCurrentContext().NewIsFinished)
		{
			yield return new WaitForEndOfFrame();
		}
		while (challenge.IsExecutingAction)
		{
			yield return new WaitForEndOfFrame();
		}
		yield return new WaitForSeconds(0.2f);
		if (entity.ActionsLeft <= 0 && challengeIndex != -1)
		{
			Reminders[challengeIndex].RemindersForTheChallenge[index].setToActivate(false);
		}
		runTimer = true;
	}

	public void Instance_Damage_Done(Challenge obj, UpdatedCombatChallengeEntity attacker, UpdatedCombatChallengeEntity defender)
	{
		// A player character killed by damage loses its marker for the rest of the challenge,
		// because alive stays false at new turns.
		if (defender.OnPlayerTeam && challengeIndex != -1 && !defender.IsAlive)
		{
			for (int i = 0; i < Reminders[challengeIndex].RemindersForTheChallenge.Count; i++)
			{
				if (Reminders[challengeIndex].RemindersForTheChallenge[i].CharactersName == defender.Name)
				{
					Reminders[challengeIndex].RemindersForTheChallenge[i].setToActivate(false);
					Reminders[challengeIndex].RemindersForTheChallenge[i].setAlive(false);
					break;
				}
			}
		}
	}
}
