// Stand-in for the engine's UnityEngine.Analytics, written from the game's callers: events are logged as
// "[analytics] name {k=v,...}" and always answered Ok.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult
	{
		Ok, NotInitialized, AnalyticsDisabled, TooManyItems, SizeLimitReached, TooManyRequests, InvalidData, UnsupportedPlatform
	}

	public static class Analytics
	{
		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			string data = eventData == null ? "" : string.Join(",", eventData.Select(p => p.Key + "=" + p.Value));
			Debug.Log("[analytics] " + customEventName + " {" + data + "}");
			return AnalyticsResult.Ok;
		}
	}
}
