// Plain stand-in for the Pushwoosh push-notification plugin, not the service: registering answers at once with a fixed device token, and a host or test injects a received push with ReceivePushForHost; written from the game's callers (PushNotifier.cs, PushNotificationsIOS/Windows.cs).
using UnityEngine;

public class Pushwoosh : MonoBehaviour
{
	public delegate void RegistrationSuccessHandler(string token);
	public delegate void RegistrationErrorHandler(string error);
	public delegate void NotificationHandler(string payload);

	/// <summary>The device token handed to OnRegisteredForPushNotifications.</summary>
	public const string StandInDeviceToken = "stand-in-device-token";

	public static string ApplicationCode;
	public static string GcmProjectNumber;

	public event RegistrationSuccessHandler OnRegisteredForPushNotifications;
	public event RegistrationErrorHandler OnFailedToRegisteredForPushNotifications;
	public event NotificationHandler OnPushNotificationsReceived;

	static Pushwoosh _instance;

	/// <summary>The plugin object, made on first use (again after the engine destroyed it).</summary>
	public static Pushwoosh Instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject go = new GameObject("Pushwoosh");
				DontDestroyOnLoad(go);
				_instance = go.AddComponent<Pushwoosh>();
			}
			return _instance;
		}
	}

	public void RegisterForPushNotifications()
	{
		Debug.Log("[push] registered (stand-in) app " + ApplicationCode);
		if (OnRegisteredForPushNotifications != null)
			OnRegisteredForPushNotifications(StandInDeviceToken);
	}

	/// <summary>Host/test hook: delivers a push payload (JSON) as if it had arrived.</summary>
	public void ReceivePushForHost(string payloadJson)
	{
		Debug.Log("[push] received " + payloadJson);
		if (OnPushNotificationsReceived != null)
			OnPushNotificationsReceived(payloadJson);
	}
}
