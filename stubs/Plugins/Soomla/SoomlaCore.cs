// Replacement for Soomla's core helpers (SoomlaUtils, CoreSettings): logging through UnityEngine.Debug, written from the game's callers.
using UnityEngine;

namespace Soomla
{
	public static class CoreSettings
	{
		/// <summary>When false, SoomlaUtils.LogDebug writes nothing (StoreUIState turns it off).</summary>
		public static bool DebugUnityMessages = true;
	}

	public static class SoomlaUtils
	{
		public static void LogDebug(string tag, string message)
		{
			if (CoreSettings.DebugUnityMessages)
				Debug.Log(tag + " " + message);
		}

		public static void LogError(string tag, string message)
		{
			Debug.LogError(tag + " " + message);
		}
	}
}
