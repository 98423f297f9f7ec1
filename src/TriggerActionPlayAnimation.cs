using UnityEngine;

/// <summary>
/// This script allows us to set up a trigger for an animation to be performed,
/// it also allows for some control properties such as looping or reversing the clip.
/// </summary>
public class TriggerActionPlayAnimation : GenericTriggerAction
{
	public Animation Animation;									// Ref to Animation Component...
	public AnimationClip Clip;									// Ref To Animation Clip
	public float Delay;											// Delay in playing clip
	public bool Play = true;									// Should we be playing the clip? 
	public bool Loop;											// Should the script use an infinite Wrap-mode
	public bool Reverse;										// Play in reverse?
	public bool NormalizedSpeed = true;							// Should we trigger at a certain speed
	public ResetPropByAnimation Resetter;							// If we need to reset an item...
	/// <summary>
	/// A value below zero is passed as is to Resetter.Reset.
	/// </summary>
	public float ResetOverrideDelay = -1;							// if we wish to override the default delay... (for instance, when reversing we dont need a delay, as we need
                                                                    // to to cancel this delay out!)

	
	public override void DoAction(TriggerBase b)
	{
		if (Animation == null)
		{
			return;
		}

		//If we are playing the trigger, everything will be okay so long as we set this up right... however if we are
		//resetting the trigger, we need to consider how many resources we have loaded into the scene...
		if (Play == true)
		{
			//check if the clip is there, if not, exit the function...
			if (Clip == null)
			{
				return;
			}

			//if there is no delay, play the animation...
			if (Delay <= 0)
			{
				PlayAnimation();
			}
			else
			{
                // The delay is tied to this component, unlike the two-argument ExecuteIn overload.
                LAHelpers.ExecuteIn(this, Delay, () => {
                    PlayAnimation();
                });
			}
		}
		else	//if we are not playing the animation, we simply need to reset the trigger, no resources should be loaded in...
		{
			//check if we are resetting the trigger...
			if (Delay <= 0)
			{
				Debug.Log("Playing animation");
				Animation.Stop();
			}
			else
			{
                // The stop is delayed the same way a play would be.
                LAHelpers.ExecuteIn(this, Delay, Animation.Stop);
			}
		}

		b.Use();
    }

	/// <summary>
	/// Plays the animation...
	/// </summary>
	private void PlayAnimation()
	{
		//check to see if we need to play in reverse...
		if (Reverse)
		{
			//play the animation at the end, and go in reverse...
			Animation[Clip.name].normalizedTime = 1;						// start at the end of the animation...
			// Starts at the end and runs backwards; a reversed clip ignores NormalizedSpeed.
			Animation[Clip.name].normalizedSpeed = -1;						// play backwards...
			Animation[Clip.name].wrapMode = WrapMode.ClampForever;			// Clamp Forever means it should complete then stop...

		}
		else
		{
			//play the animation from the beginning, and go forward 
			//(this is needed if we need to have normalization for ilwa)
			if (NormalizedSpeed)
			{
				Animation[Clip.name].normalizedSpeed = 1;
			}

			Animation[Clip.name].wrapMode = WrapMode.ClampForever;			// Clamp Forever means it should complete then stop...
		}
		Animation.Play(Clip.name);

        if (Resetter != null)
        {
            Resetter.Reset(this.ResetOverrideDelay); 
        }

        // Stops after one clip length and holds the final frame. A reversed clip is parked at
        // its start time here.
        LAHelpers.ExecuteIn(Animation[Clip.name].length, () => {
            Animation.Stop();
            Animation[Clip.name].time = Reverse ? 0 : Animation[Clip.name].length;        //if the animation keeps playing even stopping it, we can set time to be the length of the clip...
        });
	}

}
