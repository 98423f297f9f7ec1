// Plain stand-in for the Android/iOS native "rate us" dialog (MobileNativeRateUs, MNDialogResult), not the platform dialog: Start answers at once that the player declined; written from the game's caller ShareManager.cs.
using System;
using UnityEngine;

public enum MNDialogResult
{
	RATED,
	REMIND,
	DECLINED
}

public class MobileNativeRateUs
{
	string title;
	string message;
	public string appleId;
	string _androidAppUrl;

	public event Action<MNDialogResult> OnComplete;

	public MobileNativeRateUs(string title, string message)
	{
		this.title = title;
		this.message = message;
	}

	public void SetAndroidAppUrl(string url)
	{
		_androidAppUrl = url;
	}

	public void Start()
	{
		Debug.Log("[rate us] " + title + ": " + message + " -> " + MNDialogResult.DECLINED);
		if (OnComplete != null)
			OnComplete(MNDialogResult.DECLINED);
	}
}
