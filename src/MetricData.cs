/*
 * Reports gameplay checkpoints to a remote data handler as URL query parameters, tagged with a
 * random user ID set by Initialize. Each checkpoint is a static instance whose Send builds the
 * query string through AddData and starts the SendData coroutine on LevelScript.Instance. Each
 * instance remembers whether it has sent already, so every metric except ChallengeOutcome reports
 * only once. ChallengeOutcome overrides OneTime and reports on every call. Nothing is sent from
 * the editor unless LevelScript.TriggerCheating is set.
 */
using System;
using System.Collections;
using UnityEngine;

public class MetricData
{
	public class MetricDataStartedGame : MetricData
	{
		public void Send()
		{
			Send(true, "InitGame", "InitGame");
		}
	}

	public class MetricDataInitialSlimeChoice : MetricData
	{
		public void Send(bool choseFight)
		{
			// Resolves to the two-string Send overload, so new_game goes out as 0.
			Send("InitSlimePick", choseFight ? "Picked Fight" : "Picked Avoid");
		}
	}

	public class BaseMetricDataChallengeOutcome : BaseMetricData
	{
		public BaseMetricDataChallengeOutcome(string descName)
			: base(descName, string.Empty)
		{
		}

		protected override bool OneTime
		{
			get
			{
				return false;
			}
		}

		public void Send(Challenge challenge, ChallengeOutcome outcome)
		{
			// The check name joins the prefix and the challenge name: prefix "CO" and a challenge
			// named "Cave" give "CO_Cave". The outcome's enum name becomes the description.
			Send(DescName + "_" + challenge.name, outcome.ToString());
		}
	}

	public class BaseMetricData : MetricData
	{
		public string DescName { get; set; }

		public string Desc { get; set; }

		public BaseMetricData(string descName, string desc)
		{
			DescName = descName;
			Desc = desc;
		}

		public void Send()
		{
			Send(DescName, Desc);
		}
	}

	/// <summary>
	/// Shared by every metric, and stays 0 until Initialize runs.
	/// </summary>
	public static int Uid;

	/// <summary>
	/// Per instance, so each static checkpoint tracks its own send.
	/// </summary>
	private bool hasBeenSent;

	public static MetricDataStartedGame StartedGame = new MetricDataStartedGame();

	public static MetricDataInitialSlimeChoice InitialSlimeChoice = new MetricDataInitialSlimeChoice();

	public static BaseMetricDataChallengeOutcome ChallengeOutcome = new BaseMetricDataChallengeOutcome("CO");

	public static BaseMetricData RunFightStarted = new BaseMetricData("RunSlimeFight", "Started Second Run Slime Fight");

	public static BaseMetricData ComicLizardStarted = new BaseMetricData("ComLizard", "Started comic lizard fight");

	public static BaseMetricData AdventureModeStarted = new BaseMetricData("AdvStart", "Started the adventure mode");

	public static BaseMetricData AdventureModeCrystals = new BaseMetricData("AdvCrystals", "Clicked Adventure mode Crystals");

	public static BaseMetricData AdventureModeComputer = new BaseMetricData("AdvComputer", "Clicked Adventure mode Computer");

	public static BaseMetricData AdventureModeTopEnter = new BaseMetricData("AdvTopEnter", "Entered the top room in adventure mode");

	public static BaseMetricData AdventureModeTopSlimes = new BaseMetricData("AdvTopSlimes", "Attacked the adventure slimes");

	public static BaseMetricData FinishedGame = new BaseMetricData("FinishedGame", "Finished The Game");

	protected virtual bool OneTime
	{
		get
		{
			return true;
		}
	}

	public static void Initialize()
	{
		// Range with int bounds excludes the maximum, so the ID lies between 0 and int.MaxValue -
		// 1.
		Uid = UnityEngine.Random.Range(0, int.MaxValue);
	}

	private string BoolToNum(bool value)
	{
		return value ? "1" : "0";
	}

	protected void Send(bool newGame = false, string checkpointName = "", string checkpointDesc = "")
	{
		if (Application.isEditor && !LevelScript.TriggerCheating)
		{
			return;
		}
		// Checked after the editor gate, so a call skipped in the editor does not use up a
		// one-time metric.
		if (hasBeenSent && OneTime)
		{
			return;
		}
		// Set before the request starts and never cleared, so a one-time metric whose request
		// fails is not sent again.
		hasBeenSent = true;
		string url = "http://gamedata.example/pages/data_handler.php?" + AddData("uid", Uid.ToString()) + AddData("new_game", BoolToNum(true)) + AddData("check_name", " ") + AddData("check_desc", " ") + AddData("inv", " ");
		UnityEngine.Debug.Log("URL : " + url);
		// Needs a live LevelScript instance to host the coroutine.
		LevelScript.Instance.StartCoroutine(SendData(url));
	}

	private IEnumerator SendData(string url)
	{
		WWW post = new WWW(url);
		// Yielding the WWW suspends the coroutine until the request finishes.
		yield return post;
		// The response and any error are logged only in the editor. In builds the result is not
		// read.
		if (Application.isEditor)
		{
			UnityEngine.Debug.Log(post.text);
			if (post.error != null)
			{
				UnityEngine.Debug.Log("ERROR: " + post.error);
			}
		}
	}

	protected void Send(string checkpointName = "", string checkpointDesc = "")
	{
		if (Application.isEditor && !LevelScript.TriggerCheating)
		{
			return;
		}
		if (hasBeenSent && OneTime)
		{
			return;
		}
		hasBeenSent = true;
		string url = "http://gamedata.example/pages/data_handler.php?" + AddData("uid", Uid.ToString()) + AddData("new_game", BoolToNum(false)) + AddData("check_name", checkpointName) + AddData("check_desc", checkpointDesc) + AddData("inv", string.Empty);
		LevelScript.Instance.StartCoroutine(SendData(url));
	}

	private static string AddData(string name, string value)
	{
		// Each pair starts with "&", so the query string reads "?&uid=...&new_game=...".
		return "&" + name + "=" + Uri.EscapeUriString(value);
	}
}
