using UnityEngine;

/// <summary>
/// This script makes an object move in a set amount of steps. An example of this in action
/// was in the first chapter of ILWA. The first thing the player experiences is a boat ride,
/// where a small barge gradually moves from a start point to an end point. I felt using
/// vectors was a little fiddlesome, as I could not visually see how far the barge would move. 
/// With this script all I need to do is create some transforms, and give it a step count.
/// This can also be used for camera movements with the help of 'transform.LookAt();'
/// </summary>
public class TriggerActionObjectStepMove : GenericTriggerAction {
	
	/// <summary>
	/// Moves an object toward moveToObject in equal steps, one step per trigger.
	/// </summary>
	public GameObject moveObject;		// Object we want to move... (We feed in a reference)
	public GameObject moveFromObject;								// Waypoint from which the object will start from
	public GameObject moveToObject;									// Waypoint in which object will move to
	public int steps;								// How many steps will it do?
	public TriggerBase triggerWhenDoneAllSteps;
	private int currentStep;						// Counter to track which step we are on... 
	private bool running = true;					// Are we still going?

	public void Start () {

	}

	void OnEnable() {
		// Every enable snaps the object back to the start and restarts the step count.
		reset ();
	}

	public override void DoAction(TriggerBase b) {
        Debug.Log(gameObject + ":DoAction called with b=" + b);
		if (!running)
		{
			return;
		}

		currentStep++; 															// Step has occured, increment
		
		// Step 2 of 4 gives lerp 0.5. With steps of 0 or less, the first trigger goes straight to
		// the end.
		float lerp = steps > 0 ? ((float)1 * currentStep) / steps : 1; 			// Calculate a lerp percentage when going between From and To...
        if (currentStep >= steps)
        {															            // ...Now check wether we have reached our current step, if we have...
			lerp = 1;
		}

		Debug.Log ("step " + currentStep + " of " + steps + " lerp=" + lerp);
		Vector3 transPos = Vector3.Lerp (moveFromObject.transform.position, moveToObject.transform.position, lerp);
		// Each step tweens over 1 second toward the position for that step.
		iTween.MoveTo (moveObject, transPos, 1);

        // After the final step further triggers are ignored until reset.
        if (currentStep >= steps )
        {														//...and if we have done all the steps as well
            running = false;																		//...Stop running the script
			if (triggerWhenDoneAllSteps)																// ... And if this has been set up
				triggerWhenDoneAllSteps.Trigger();														// ... call the trigger if it is present.
		}
		
	}

	public void reset() {
		currentStep = 0;
		running = true;
		// Requires moveObject and moveFromObject to be assigned when enabled.
		moveObject.transform.position = new Vector3 (moveFromObject.transform.position.x, moveFromObject.transform.position.y, moveFromObject.transform.position.z);
	}
}
