// Plain stand-in for the NativeShare plugin (the platform share sheet), not the service: Share logs the share and records it for the host; written from the game's caller ShareManager.cs.
using UnityEngine;

public class NativeShare : MonoBehaviour
{
	/// <summary>Host hook: the last share as logged ("&lt;text&gt; | &lt;image path&gt; | &lt;subject/url&gt;"), or null.</summary>
	public static string LastShareForHost;

	public void Share(string body, string filePath = null, string url = null, string subject = "")
	{
		string target = string.IsNullOrEmpty(subject) ? url : (string.IsNullOrEmpty(url) ? subject : subject + " " + url);
		LastShareForHost = body + " | " + filePath + " | " + target;
		Debug.Log("[share] " + LastShareForHost);
	}
}
