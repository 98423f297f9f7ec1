using UnityEngine;

/// <summary>
/// This script allows us to setup a trigger to play a particle effect...
/// </summary>
public class TriggerActionPlayParticleEffect : GenericTriggerAction
{
	public ParticleSystem System;					// Ref To ParticleSystem
	public float Delay;								// Delay for playing the system...

	/// <summary>
	/// Plays a particle effect
	/// </summary>
	/// <param name="b"></param>
	public override void DoAction(TriggerBase b)
	{
		//Check if we should delay the effect to fire...
		if (Delay <= 0)
		{
			System.Play();
		}
		else
		{
            // Delay is tied to this component; the trigger is consumed immediately.
            LAHelpers.ExecuteIn(this, Delay, () => {
                System.Play();
            });
		}
		b.Use();
	}


}
