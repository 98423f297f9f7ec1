/*
 * Starts the Facebook SDK when the object wakes and reports incoming links to Unity Analytics. If
 * the SDK is already running, Awake only activates the app. Otherwise the init callback activates
 * the app and asks for both deferred and direct app link data. Each result with a non-empty URL is
 * logged as a custom event that carries the URL and its query string.
 */
using UnityEngine;
using System;
using Facebook.Unity;
using System.Collections.Generic;

public class DeepLinker : MonoBehaviour
{
	[SerializeField]
    private UnityEngine.UI.Text _targetOBJ;

	private void Awake()
	{
		if (!FB.IsInitialized)
		{
			FB.Init(InitCallBack, OnHideUnity);
		}
		else
		{
			FB.ActivateApp();
		}
	}
	
	private void InitCallBack()
	{
		if (FB.IsInitialized)
		{
			FB.ActivateApp();
			FB.Mobile.FetchDeferredAppLinkData(DeepLinkCallBack);
			FB.GetAppLink(AppLinkCallback);
		}
		else
		{
			Debug.Log("Failed to start the Facebook SDK");
		}
	}

	/// <summary>
	/// Passed to FB.Init as the hide callback. It sets timeScale to 0 when isShown is false and
	/// back to 1 when it is true.
	/// </summary>
	private void OnHideUnity(bool isShown)
	{
		if (isShown)
		{
			Time.timeScale = 1.0f;
		}
		else
		{
			Time.timeScale = 0.0f;
		}
	}

	private void DeepLinkCallBack(IAppLinkResult result)
	{
		if (!String.IsNullOrEmpty(result.Url))
		   UnityEngine.Analytics.Analytics.CustomEvent("GotDeepLink", new Dictionary<string, object>(){{"deep-link-query",new System.Uri(result.Url).Query},{"deep-link-url",result.Url}});
	}

	private void AppLinkCallback(IAppLinkResult result)
	{
		if (!String.IsNullOrEmpty(result.Url))
			UnityEngine.Analytics.Analytics.CustomEvent("GotAppLink", new Dictionary<string, object>(){{"app-link-url",result.Url},{"app-link-query",new System.Uri(result.Url).Query}});
	}
	
}
