// Plain stand-in for the Facebook SDK (Facebook.Unity), not the service: Init succeeds offline and there is never an app link (results carry an empty Url); written from the game's callers (DeepLinker.cs).
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);
	public delegate void FacebookDelegate<T>(T result) where T : IAppLinkResult;

	public interface IAppLinkResult
	{
		string Url { get; }
	}

	public static class FB
	{
		public static bool IsInitialized { get; private set; }

		public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null)
		{
			IsInitialized = true;
			Debug.Log("[facebook] stand-in initialized (no Facebook service)");
			if (onInitComplete != null)
				onInitComplete();
		}

		public static void ActivateApp()
		{
			Debug.Log("[facebook] ActivateApp");
		}

		public static void GetAppLink(FacebookDelegate<IAppLinkResult> callback)
		{
			if (callback != null)
				callback(new NoAppLink());
		}

		public static class Mobile
		{
			public static void FetchDeferredAppLinkData(FacebookDelegate<IAppLinkResult> callback = null)
			{
				if (callback != null)
					callback(new NoAppLink());
			}
		}

		sealed class NoAppLink : IAppLinkResult
		{
			public string Url { get { return string.Empty; } }
		}
	}
}
