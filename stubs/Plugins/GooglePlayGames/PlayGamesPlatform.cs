// Plain stand-in for Google Play Games (GooglePlayGames.PlayGamesPlatform), not the service: the engine's local social platform made the active one; written from the game's caller AchievementManager.cs.
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : LocalSocialPlatform
	{
		static PlayGamesPlatform _instance;

		public static PlayGamesPlatform Instance
		{
			get
			{
				// A fresh engine (EngineHost.Reset) drops the active platform: a new one then, signed out.
				if (_instance == null || Social.Active != _instance)
					_instance = new PlayGamesPlatform();
				return _instance;
			}
		}

		/// <summary>Makes this platform UnityEngine.Social's active one.</summary>
		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			Debug.Log("[social] Google Play Games stand-in activated");
			return Instance;
		}

		/// <summary>Signs the local user out.</summary>
		public void SignOut()
		{
			((LocalUser)localUser).SignOut();
		}
	}
}
