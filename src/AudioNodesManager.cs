using UnityEngine;

/// <summary>
/// Posts an event to every EventNode in the scene; nodes that do not match it ignore it.
/// </summary>
public static class AudioNodesManager
{
	public static void PostEvent(int id, GameObject target)
	{
		foreach (EventNode node in Object.FindObjectsOfType<EventNode>())
			node.PostEvent(id, target);
	}

	public static void PostEvent(string eventName, GameObject target)
	{
		foreach (EventNode node in Object.FindObjectsOfType<EventNode>())
			node.PostEvent(eventName, target);
	}
}
