using UnityEngine;

/// <summary>
/// This class allows for a object with a trigger (such as a comic panel) to message an object with a certain method...
/// </summary>
public class TriggerActionSendMessage : GenericTriggerAction
{
	public GameObject Target;						// Reference to the object we want to send a message to...
	public string Message;							// String for the message...


	public override void DoAction(TriggerBase b)
	{
		//if the user selects a reference, then send them a message with certain context...
		if (Target != null)
		{
			// Passes this action as the argument; a target with no matching method is ignored.
			Target.SendMessage(Message, this,SendMessageOptions.DontRequireReceiver);
		}

		//clean up...
		b.Use();
	}
}
