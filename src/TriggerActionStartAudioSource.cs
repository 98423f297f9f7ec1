/*
 * Sets the source's volume to Volume, starts it playing, then calls Use on the trigger.
 */
using UnityEngine;

public class TriggerActionStartAudioSource : GenericTriggerAction 
{
	public AudioSource Source;
	public float Volume = 1.0f;
	public override void DoAction (TriggerBase b)
	{
		Source.volume = Volume;
		Source.Play();
		
		b.Use ();
	}

}
