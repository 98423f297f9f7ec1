/*
 * Carries the context of one playback request down the node tree. A constructor starts it from
 * either an audio node or an event node, and each node's Play then calls UpdateParameters, which
 * records an audio node and builds a nested runtime name.
 */
using UnityEngine;
using System;

[Serializable]
public struct RuntimeParameters
{
	public AudioNode audioNode;
	public EventNode eventNode;
	public GameObject targetGameObject;
	public bool followGameObject;
	public string runtimeName;
	public string runtimeID;
	public Transform targetTransform;

	public RuntimeParameters (AudioNode audioNode, string runtimeName)
	{
		this.audioNode = audioNode;
		this.eventNode = null;
		this.targetGameObject = null;
		this.followGameObject = true;
		this.runtimeName = runtimeName;
	}

	public RuntimeParameters (EventNode eventNode, GameObject targetGameObject, bool followGameObject, string runtimeName)
	{
		this.audioNode = null;
		this.eventNode = eventNode;
		this.targetGameObject = targetGameObject;
		this.followGameObject = followGameObject;
		this.runtimeName = runtimeName;
	}

	/// <summary>
	/// Tracing a default struct through nodes Mix and then Clip: the first call takes the both-null
	/// branch and sets the name to Mix, and the second call wraps it as Clip(Mix). When both
	/// references are already set, no branch matches and the name stays unchanged.
	/// </summary>
	public RuntimeParameters UpdateParameters (AudioNode aNode)
	{
		if (eventNode == null && audioNode == null) { // both nulls
			audioNode = aNode;
			runtimeName = aNode.name;

		} else if (eventNode == null && audioNode != null) { // audioNode !null
			runtimeName = aNode.name + "(" + runtimeName + ")";

		} else if (eventNode != null && audioNode == null) { // eventNode !null
			audioNode = aNode;
			runtimeName = aNode.name + "(" + runtimeName + ")";
		}

		return this; // return updated struct
	}

	/// <summary>
	/// With both references cleared, the next UpdateParameters replaces the runtime name outright
	/// instead of wrapping it.
	/// </summary>
	public void ResetParameters ()
	{
		audioNode = null;
		eventNode = null;
	}
}
