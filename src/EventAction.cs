using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One step of an event: plays or stops the audio node whose uniqueID is uniqueAudioNodeID.
/// </summary>
[Serializable]
public class EventAction
{
	public enum ActionType { Play, Stop }

	public ActionType actionType;
	public int uniqueAudioNodeID;
	public GameObject eventTarget;
	/// <summary>
	/// Objects of the nodes this action has started.
	/// </summary>
	public List<GameObject> playingNodes = new List<GameObject>();
}
