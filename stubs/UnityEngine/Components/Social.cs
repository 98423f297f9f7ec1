// Stand-in for the engine's UnityEngine.Social and UnityEngine.SocialPlatforms, written from the game's callers.
// Social forwards to Social.Active (a plugin may set its own platform); the default LocalSocialPlatform signs in at
// once, keeps achievement progress and scores in memory, and logs what it is asked as "[social] ...".
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface IUserProfile
	{
		string userName { get; }
		string id { get; }
	}

	public interface ILocalUser : IUserProfile
	{
		void Authenticate(Action<bool> callback);
		bool authenticated { get; }
	}

	public interface IAchievement
	{
		void ReportProgress(Action<bool> callback);
		string id { get; set; }
		double percentCompleted { get; set; }
		bool completed { get; }
		bool hidden { get; }
		DateTime lastReportedDate { get; }
	}

	/// <summary>
	/// Only part of Unity's ISocialPlatform: members such as LoadUsers, LoadScores,
	/// CreateLeaderboard and CreateAchievement are not in this stub's interface.
	/// </summary>
	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void LoadAchievements(Action<IAchievement[]> callback);
		void ReportScore(long score, string board, Action<bool> callback);
		void ShowAchievementsUI();
		void ShowLeaderboardUI();
	}

	/// <summary>The local player of LocalSocialPlatform: Authenticate answers true; SignOut clears it.</summary>
	public class LocalUser : ILocalUser
	{
		public string userName { get { return "Player"; } }
		public string id { get { return "0"; } }
		public bool authenticated { get; private set; }

		public void Authenticate(Action<bool> callback)
		{
			authenticated = true;
			Debug.Log("[social] " + userName + " signed in");
			if (callback != null)
				callback(true);
		}

		public void SignOut()
		{
			authenticated = false;
			Debug.Log("[social] " + userName + " signed out");
		}
	}

	public class Achievement : IAchievement
	{
		public Achievement(string id, double percentCompleted)
		{
			this.id = id;
			this.percentCompleted = percentCompleted;
		}

		public string id { get; set; }
		public double percentCompleted { get; set; }
		public bool completed { get { return percentCompleted >= 100.0; } }
		public bool hidden { get { return false; } }
		public DateTime lastReportedDate { get; internal set; }

		public void ReportProgress(Action<bool> callback)
		{
			Social.ReportProgress(id, percentCompleted, callback);
		}
	}

	/// <summary>The default platform: achievements and scores kept in memory for the run.</summary>
	public class LocalSocialPlatform : ISocialPlatform
	{
		private readonly LocalUser _user = new LocalUser();
		private readonly List<Achievement> _achievements = new List<Achievement>();
		private readonly Dictionary<string, long> _scores = new Dictionary<string, long>();

		public ILocalUser localUser { get { return _user; } }

		private static string Num(double d) { return d.ToString(CultureInfo.InvariantCulture); }

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Debug.Log("[social] ReportProgress " + achievementID + " " + Num(progress));
			Achievement a = _achievements.FirstOrDefault(x => x.id == achievementID);
			if (a == null)
			{
				a = new Achievement(achievementID, progress);
				_achievements.Add(a);
			}
			else
				a.percentCompleted = progress;
			a.lastReportedDate = DateTime.Now;
			if (callback != null)
				callback(true);
		}

		public void LoadAchievements(Action<IAchievement[]> callback)
		{
			if (callback != null)
				callback(_achievements.Cast<IAchievement>().ToArray());
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			Debug.Log("[social] ReportScore " + board + " " + score);
			_scores[board] = score;
			if (callback != null)
				callback(true);
		}

		public void ShowAchievementsUI()
		{
			Debug.Log("[social] achievements: " + string.Join(", ", _achievements.Select(a => a.id + "=" + Num(a.percentCompleted))));
		}

		public void ShowLeaderboardUI()
		{
			Debug.Log("[social] leaderboards: " + string.Join(", ", _scores.Select(p => p.Key + "=" + p.Value)));
		}
	}
}

namespace UnityEngine
{
	public static class Social
	{
		private static ISocialPlatform _active;

		/// <summary>The platform Social talks to; a plugin may set its own (default: a LocalSocialPlatform).</summary>
		public static ISocialPlatform Active
		{
			get
			{
				// The default here is always a LocalSocialPlatform; Unity picks the default by
				// platform, for example Game Center on iOS.
				if (_active == null)
					_active = new LocalSocialPlatform();
				return _active;
			}
			set { _active = value; }
		}

		public static ILocalUser localUser { get { return Active.localUser; } }

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Active.ReportProgress(achievementID, progress, callback);
		}

		public static void LoadAchievements(Action<IAchievement[]> callback)
		{
			Active.LoadAchievements(callback);
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Active.ReportScore(score, board, callback);
		}

		public static void ShowAchievementsUI()
		{
			Active.ShowAchievementsUI();
		}

		public static void ShowLeaderboardUI()
		{
			Active.ShowLeaderboardUI();
		}
	}
}
