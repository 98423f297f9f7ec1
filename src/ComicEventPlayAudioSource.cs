using UnityEngine;

public class ComicEventPlayAudioSource : ComicPanelEvent 
{
	public AudioSource Source;
	// Use this value to trigger a sound in a waypoint, and it will stop once you leave said waypoint.
	public ComicWaypoint ActiveAt;
	public float Delay;

	private bool _hasBeenPlayed = false;
	// Will the AudioSource use the sound effect preference volume?
	public bool UseSoundEffectVolume = true;

	public override void Execute()
	{
		if(Started)
			return;

		Started = true;

		// A Delay of zero or less plays at once.
		if(Delay > 0f)
		{
			LAHelpers.ExecuteIn(Delay, 
			                  	() => {
									// The volume is multiplied, not set, so each play scales it
									// again by the effect volume.
									Source.volume *= UseSoundEffectVolume ? SoundManager.EFFECT_SOUND : 1f;
									Source.Play();
									_hasBeenPlayed = true;
			                  	},
			                  	null);
		}
		else
		{
			Source.volume *= UseSoundEffectVolume ? SoundManager.EFFECT_SOUND : 1f;
			Source.Play();
			_hasBeenPlayed = true;
		}

		// Finish runs right away, even when the sound is still waiting on its delay.
		Finish();
	}

	public void Update () 
	{
		// Only stop the sound by changing waypoints when ActiveAt is set(if this event is part of a collection)
		if(ActiveAt != null && ActiveAt != InstancedMonoBehaviour<ComicInputHandler>.Instance.CurrentWaypoint && Source.isPlaying)
		{
			Source.Stop();
		}
	}
}
