using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs its actions, in list order, when an event carrying its uniqueID or its node name is
/// posted; any other event is ignored.
/// </summary>
public class EventNode : Node
{
	public List<EventAction> eventAction = new List<EventAction>();

	public void PostEvent(int id, GameObject target)
	{
		if (id == uniqueID)
			RunActions(target);
	}

	public void PostEvent(string eventName, GameObject target)
	{
		if (eventName == name)
			RunActions(target);
	}

	private void RunActions(GameObject target)
	{
		foreach (EventAction action in eventAction)
		{
			if (action.actionType == EventAction.ActionType.Stop)
			{
				// Stops only the voices this node started on the same target.
				RuntimeManager.Instance.Stop(action.uniqueAudioNodeID, target);
				continue;
			}

			AudioNode node = FindAudioNode(action.uniqueAudioNodeID);
			if (node == null)
				continue;

			// Neutral settings: each node down the tree applies its own.
			(node as IPlayable).Play(1f, 1f, 0f, 0f, new RuntimeParameters(this, target, true, name));
			if (!action.playingNodes.Contains(node.gameObject))
				action.playingNodes.Add(node.gameObject);
		}
	}

	private static AudioNode FindAudioNode(int id)
	{
		foreach (AudioNode node in FindObjectsOfType<AudioNode>())
		{
			if (node.uniqueID == id)
				return node;
		}
		return null;
	}
}
