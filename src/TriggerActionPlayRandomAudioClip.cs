using UnityEngine;

public class TriggerActionPlayRandomAudioClip : GenericTriggerAction {

	public AudioSource UsedAudioSource;
	public AudioClip[] AudioClipsToSelectFrom;

	/// <summary>
	/// Plays a random clip from the list...
	/// </summary>
	public override void DoAction (TriggerBase b)
	{
		//Select a random clip, this can be improved for sure, and called like a SoundLink or something...
		UsedAudioSource.clip = AudioClipsToSelectFrom[Random.Range(0, AudioClipsToSelectFrom.Length)];

		UsedAudioSource.Play();
		base.DoAction (b);
	}
}
