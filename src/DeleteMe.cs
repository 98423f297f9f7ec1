/*
 * Debug buttons that load scenes and post audio events onto go, either from the assigned node's ID
 * or from a generated constant.
 */
using UnityEngine;

public class DeleteMe : MonoBehaviour 
{
	public EventNode eNode;
	public GameObject go;

	[Renronex.DebugButton]
	private void LoadLevel(string level)
	{
		Application.LoadLevel(level);
	}
	
	[Renronex.DebugButton]
	private void LoadThisLevel(string level)
	{
		// Loads the scene whose build index follows the current one.
		Application.LoadLevel(Application.loadedLevel + 1);
	}
	
	private void TriggerEventFromAPI()
	{
		AudioNodesManager.PostEvent(ScorpioTest_AUDIO.EVENTNODES.Multi_Node, go);
	}
	
	[Renronex.DebugButton]
	private void TriggerEventFromNode()
	{
		AudioNodesManager.PostEvent(eNode.uniqueID, go);
	}
}
