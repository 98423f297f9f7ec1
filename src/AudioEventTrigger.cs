/*
 * When its trigger fires, this posts one audio event per configured entry to the audio node
 * manager. It can also stop the nodes that each entry lists as playing.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioEventTrigger : GenericTriggerAction
{
    [HideInInspector] [SerializeField] public List<EventAction> eventAction;

    public override void DoAction(TriggerBase b)
    {
        foreach(EventAction ea in eventAction)
        {
            // Events go out in list order, each to its own target object. An empty list posts
            // nothing.
            AudioNodesManager.PostEvent(ea.uniqueAudioNodeID, ea.eventTarget);
        }
    }
	
	public void AuditionEvent()
	{
		foreach(EventAction ea in eventAction)
        {
			foreach(GameObject playing in ea.playingNodes)
			{
			}
        }
	}
	
	public void StopAudition()
	{
		foreach(EventAction ea in eventAction)
		{
			foreach(GameObject playing in ea.playingNodes)
			{
				if(playing == null) //weird null checks are necessary to not cause errors during play.
					continue;
				
				// Each surviving entry is looked up as an AudioNode and stopped through the
				// IPlayable interface.
				IPlayable playableNode = playing.GetComponent<AudioNode>() as IPlayable;
				playableNode.Stop();
			}
		}
	}
}
