/*
 * Sends survey answers to a web endpoint as one GET request. SendFeedback makes a new GameObject
 * with an empty Sender component only to host the coroutine. SendFeedbackToServer builds the query
 * from seven name=value pairs, waits for the WWW request, logs any error and then disposes the
 * request.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

public class FeedbackHandler 
{
    public FeedbackHandler()
	{
		
	}
	/// <summary>
	/// Logs and starts SendFeedbackToServer on a sender object of its own (this class is no MonoBehaviour).
	/// </summary>
	public static void SendFeedback(string rating,string tablet, string phone, string desktop,string steam,string price, string comment)
	{
		Debug.Log("Sending feedback data");
		new GameObject("FeedbackSender").AddComponent<Sender>().StartCoroutine(SendFeedbackToServer(rating, tablet, phone, desktop, steam, price, comment));
	}

	private class Sender : MonoBehaviour { }
	private static IEnumerator SendFeedbackToServer(string rating,string tablet, string phone, string desktop,string steam,string price, string comment)
	{
		string url = "http://survey.example/pages/survey.php?"
			+ AddData("rating", rating)
			+ AddData("tablet", tablet)
			+ AddData("phone", phone)
			+ AddData("desktop", desktop)
			+ AddData("steam", steam)
			+ AddData("price", price)
			+ AddData("comment", comment)
			;
		WWW post = new WWW(url);
		yield return post;
		if (post.error != null)
		{
			Debug.Log("ERROR: " + post.error);
		}
		post.Dispose();
	}

	/// <summary>
	/// Each pair starts with "&amp;", so the URL reads "survey.php?&amp;rating=...&amp;tablet=...".
	/// Values go in exactly as they are passed.
	/// </summary>
	private static string AddData(string name, string value)
	{
		return "&" + name + "=" + value;
	}
}
