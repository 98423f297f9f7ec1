using UnityEngine;

/// <summary>
/// This script plays a paddle sound based on how close we are to it
/// within a certain distance...
/// </summary>

public class TriggerActionPlayPaddleSound : GenericTriggerAction {

	/// <summary>
	/// AudioSource reference, this source that will play the audio clips...
	/// </summary>
	public AudioSource UsedAudioSource;

	/// <summary>
	/// AudioClip reference, this is the clip that will play when the script is triggered...
	/// </summary>
	public AudioClip[] AudioClipsToSelectFrom;

	/// <summary>
	/// Transform reference, this is to gather a distance between who we are tracking movement from,
	/// and the camera position
	/// </summary>
	public Transform TrackedBoat;

	/// <summary>
	/// Float value, this is to give a value in centimetres as to when we should player the audio file,
	/// based on a distance vs this variable
	/// </summary>
	public float MinimumDistance;

	/// <summary>
	/// Cameras transform variable for use of controlling min distance...
	/// </summary>
	public Camera PaddleCamera;



	/// <summary>
	/// Called when button or hotspot is activated...
	/// </summary>
	/// <param name="b">Trigger.</param>
	public override void DoAction (TriggerBase b)
	{
		//Trigger the distance between our boat and our camera at the point of trigger...
		float distance = Vector3.Distance( PaddleCamera.transform.position, TrackedBoat.position);
		Debug.Log("Distance: "+distance);
		// Closer than MinimumDistance the ratio exceeds 1 and is clamped to 0.8; far away it stays
		// at 0.2.
		UsedAudioSource.volume = MinimumDistance / distance;
		UsedAudioSource.volume = Mathf.Clamp (UsedAudioSource.volume, .2f, .8f);




		//Select a random clip, this can be improved for sure, and called like a SoundLink or something...
		UsedAudioSource.clip = AudioClipsToSelectFrom[Random.Range(0, AudioClipsToSelectFrom.Length)];

		UsedAudioSource.Play();
		// base.DoAction handles consuming the trigger.
		base.DoAction (b);
	}
}
