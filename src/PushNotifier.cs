/*
 * Registers with Pushwoosh on Start and, when a notification arrives, reads a gem count from its
 * payload, shows it in the PushRewardGUI popup and grants that many "currency_gem" through the
 * Soomla store. The payload is parsed in two steps: PayloadData pulls the string field "u", and
 * CustomDataHandler parses that string again as JSON to get the integer "gs". In debug builds the
 * M key or more than four touches runs the same path on the embedded _newTest payload.
 */
using UnityEngine;

public class PushNotifier : MonoBehaviour
{
    private string _jsonTest = "{\"aps\":{\"sound\":\"default\",\"alert\":\"Herp Derp\"},\"u\":{\"gs\":15},\"p\":\">\"}";
    private string _newTest = "{\"aps\":{\"sound\":\"default\",\"alert\":\"Testing 1-2-3-4, woop gems!\"},\"u\":\"{\\\"gs\\\":25}\",\"p\":\"@\"}";

    void Start()
	{
        // Handlers are attached before RegisterForPushNotifications is called, so events raised by
        // registration find them subscribed.
        Pushwoosh.ApplicationCode = "YOUR_PUSHWOOSH_APP_CODE";
		Pushwoosh.GcmProjectNumber = "YOUR_GCM_PROJECT_NUMBER";
		Pushwoosh.Instance.OnRegisteredForPushNotifications += OnRegisteredForPushNotifications;
		Pushwoosh.Instance.OnFailedToRegisteredForPushNotifications += OnFailedToRegisteredForPushNotifications;
		Pushwoosh.Instance.OnPushNotificationsReceived += OnPushNotificationsReceived;

		Pushwoosh.Instance.RegisterForPushNotifications();
	}

    void Update()
    {
        // Test runners
        if(Debug.isDebugBuild && (Input.GetKeyDown(KeyCode.M) || Input.touchCount > 4))
        {
            // touchCount > 4 stays true while the fingers are held, so each such frame runs
            // HandlePayload again and grants the gems again.
            Debug.Log(_newTest);
            Debug.Log("You just got: " + PayloadData.CreateFromJson(_newTest).u + " gems");
            Debug.Log("You just got: " + CustomDataHandler.CreateFromJson(PayloadData.CreateFromJson(_newTest).u).gs + " gems");

            HandlePayload(_newTest);
        }
    }

    void OnRegisteredForPushNotifications(string token)
	{
		//some registration received
		Debug.Log("Received token: \n" + token);
	}

	void OnFailedToRegisteredForPushNotifications(string error)
	{
		//some error happened while requesting registration
		Debug.Log("Error ocurred while registering to push notifications: \n" + error);
	}

	/// <summary>
	/// The payload is parsed again for each log line and inside HandlePayload; only the
	/// HandlePayload call shows and grants anything.
	/// </summary>
	void OnPushNotificationsReceived(string payload)
	{
        Debug.Log("Org Payload: " + payload);

        Debug.Log("Seperate Custom Data: " + PayloadData.CreateFromJson(payload).u);

        Debug.Log("TEST: You just got: " + CustomDataHandler.CreateFromJson(PayloadData.CreateFromJson(payload).u).gs + " gems");

        HandlePayload(payload);
	}

    /// <summary>
    /// For _newTest, "u" holds the string {"gs":25}, so gs is 25 and the popup shows 25 while
    /// GiveItem adds 25 gems; the parse is done separately for each call.
    /// </summary>
    private void HandlePayload(string payload)
    {
        // Open the reward menu to display the reward
        InstancedMonoBehaviour<PushRewardGUI>.Instance.ShowAward(CustomDataHandler.CreateFromJson(PayloadData.CreateFromJson(payload).u).gs);

        // Give the player the reward they should have gotten		
        Soomla.Store.StoreInventory.GiveItem("currency_gem", CustomDataHandler.CreateFromJson(PayloadData.CreateFromJson(payload).u).gs);
    }

    private void Test()
    {
        var x = "{ \"array\": [1.44,2,3], \"object\": {\"key1\":\"value1\", \"key2\":256}, \"string\": \"The quick brown fox \\\"jumps\\\" over the lazy dog \", \"unicode\": \"\\u3041 Menú sesión\", \"int\": 65536, \"float\": 3.1415926, \"bool\": true, \"null\": null }";
    }
}

/// <summary>
/// Only the top-level "u" field is read; it must be a JSON string whose contents CustomDataHandler
/// parses.
/// </summary>
[System.Serializable]
public class PayloadData
{
    public string u;

    public static PayloadData CreateFromJson(string jsonInput)
    {
        return JsonUtility.FromJson<PayloadData>(jsonInput);
    }
}

/// <summary>
/// JsonUtility leaves fields absent from the input at their defaults, so a payload without "gs"
/// yields 0 gems.
/// </summary>
[System.Serializable]
public class CustomDataHandler
{
    public int gs;

    public static CustomDataHandler CreateFromJson(string jsonInput)
    {
        return JsonUtility.FromJson<CustomDataHandler>(jsonInput);
    }
}
