/*
 * Drives a looping ambient source from the comic's current waypoint in the same way as the chapter
 * 2 effect. Here a room counts as open when the Camera on its ExplorationCameraForceAspect object
 * is enabled. FixedUpdate gates playback on those cameras, and Volume turns the waypoint entry
 * into a target level that is scaled and then eased toward.
 */
using UnityEngine;
using System.Collections.Generic;

public class WaypointBasedSoundEffect_CH1 : MonoBehaviour 
{
	
	public List<ExplorationCameraForceAspect> ActiveIfRoomsOpen;
	public List<ExplorationCameraForceAspect> DisabledIfRoomsOpen;
	
	public bool Disabled;
	public List<WaypointData> Data;

	[Range (0,1)]
	public float AnyWaypointVolume = 0.5f;
	[Range (0,1)]
	public float AllVolumePercent = 1f;
	public bool ActiveAtAnyWaypoint;
	public bool UseSoundEffectVolume = true;
	public AudioSource AudioSource;
	
	public bool EnableUpdating = true;
	
	public bool FollowCamera = false;
	
	public float FadeSpeed = 1;
	public bool ActiveInChallenges;
	void Awake()
	{
		if (AudioSource == null)
			AudioSource = GetComponent<AudioSource>();
		// Volume begins at 0, so playback always starts with a fade-in.
		AudioSource.volume = 0;
	}
	
	void FixedUpdate()
	{
		if (AudioSource == null)
			return;

		if (Disabled)
		{	
			// Disabling fades three times faster than a normal change and then turns the source
			// component off at zero volume.
			AudioSource.volume = Mathf.Lerp(AudioSource.volume, 0, Time.deltaTime * 3 * FadeSpeed);
			if (AudioSource.volume <= 0)
				AudioSource.enabled = false;
			return;
		}

        if (UpdatedCombatChallenge.ActiveChallenge != null && !ActiveInChallenges)
        {
            // A running challenge mutes this effect unless ActiveInChallenges is set; the source
            // keeps playing quietly.
            AudioSource.volume = Mathf.Lerp(AudioSource.volume, 0, Time.deltaTime * 3 * FadeSpeed);
            return;
        }
		if (!EnableUpdating)
			return;

		if (FollowCamera)
			transform.position = SoundManager.Instance.transform.position;
		
		// Data entries are matched by waypoint reference; without a match, ActiveAtAnyWaypoint
		// decides whether the default level applies.
		WaypointBasedSoundEffect_CH1.WaypointData waypointData = Data.Find(x=> x.Waypoint == ComicInputHandler.Instance.CurrentWaypoint);

		// With an empty ActiveIfRoomsOpen list no room gating applies, so the source may play.
		bool roomOpen = ActiveIfRoomsOpen.Count == 0;
		if (ActiveIfRoomsOpen.Count > 0) {
			foreach (ExplorationCameraForceAspect cam in ActiveIfRoomsOpen) {
				// A listed object without a Camera component makes this check throw.
				if (cam && cam.GetComponent<Camera>().enabled)
				{
					roomOpen = true;
					break;
				}
			}
		}

		if (!roomOpen)
		{
			// When no gating camera is enabled, the sound stops abruptly instead of fading.
			AudioSource.Stop();
			return;
		}

		if (!AudioSource.isPlaying)
		{
			AudioSource.Play();
		}
		float targetVolume = Volume(waypointData);
		// A positive target turns the source back on after an earlier fade switched it off.
		if (targetVolume > 0)
			AudioSource.enabled = true;
		AudioSource.volume = Mathf.Lerp(AudioSource.volume, targetVolume, Time.deltaTime * FadeSpeed);
	}
	
	float Volume(WaypointBasedSoundEffect_CH1.WaypointData d)
	{
		// Example: with no entry, ActiveAtAnyWaypoint and AnyWaypointVolume 0.5, the target is 0.5
		// × 0.25 × AllVolumePercent while UseSoundEffectVolume is on.
		float result = ActiveAtAnyWaypoint ? AnyWaypointVolume : 0;
		if (d != null)
		{
			if (d.Active == false)
				return 0;
			result = d.Volume;
		}
		
		// Any enabled camera in DisabledIfRoomsOpen silences the effect, checked before scaling.
		if (DisabledIfRoomsOpen.Count > 0) {
			foreach (ExplorationCameraForceAspect cam in DisabledIfRoomsOpen) {
				if (cam && cam.GetComponent<Camera>().enabled)
					return 0;
			}
		}

        if (UseSoundEffectVolume)
            result *= SoundManager.EFFECT_SOUND;
		
		
		// Keeps the scaled level only while some ActiveIfRoomsOpen camera is enabled; an empty
		// list leaves it unchanged.
		float NonZero = result;
		if (ActiveIfRoomsOpen.Count > 0)
		{
			result = 0;
			foreach (ExplorationCameraForceAspect cam in ActiveIfRoomsOpen)
			{
				if (cam && cam.GetComponent<Camera>().enabled)
				{
					result = NonZero;
					break;
				}
			}
		}
		
		return result * AllVolumePercent;
	}
	
	void Disable()
	{
		Disabled = true;
	}
	
	[ContextMenu("Place at wp")]
	void Place()
	{
		// Editor context-menu helper; with an empty Data list the object stays put.
		if (Data.Count > 0)
			transform.position = Data[0].Waypoint.transform.position;
	}
	
	[System.Serializable]
	public class WaypointData
	{
		public ComicWaypoint Waypoint;
		public bool Active;
		[Range (0,1)]
		public float Volume = 0.5f;
	}
}
