/*
 * Runs once, guarded by Started, and asks the fader to move toward Volume, either now or after
 * Delay seconds. When UseSoundEffectVolume is set, Volume is first scaled by
 * SoundManager.EFFECT_SOUND, so 0.8 with an effect volume of 0.5 asks for 0.4.
 */
using UnityEngine;

public class ComicEventSetAudioSourceVolumeLevel : ComicPanelEvent 
{
	public AudioSourceVolumeFader Source;
	public float Delay;
	public float Volume = 1;
	// Will the AudioSource use the sound effect preference volume?
	public bool UseSoundEffectVolume = true;
	
	public override void Execute()
	{
		if(Started)
			return;
		
		Started = true;
		
		if(Delay > 0f)
		{
			LAHelpers.ExecuteIn(Delay, 
			                  	() => {
									Source.SetWantedVolume(Volume * (UseSoundEffectVolume ? SoundManager.EFFECT_SOUND : 1f));
			                  	},
			                  	null);
		}
		else
		{
			Source.SetWantedVolume(Volume * (UseSoundEffectVolume ? SoundManager.EFFECT_SOUND : 1f));
		}
		
		// Finish runs at once even while a delayed change is still pending, so the delay never
		// holds up the collection.
		Finish();
	}
}
