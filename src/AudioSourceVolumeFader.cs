/*
 * Eases an AudioSource's volume toward a target volume every frame, and restarts playback when the
 * target rises from zero or below to above zero.
 */
using UnityEngine;




public class AudioSourceVolumeFader : MonoBehaviour {

	public AudioSource Source;
	public float WantedVolume;

	public float FadeSpeed = 1;

	#region Functionality

	#region System

	void Awake() {
		WantedVolume = Source.volume;
	}

	void Update() {
		// Each frame closes a deltaTime*FadeSpeed fraction of the gap, so the volume approaches
		// the target without ever quite reaching it.
		Source.volume = Mathf.Lerp(Source.volume, WantedVolume, Time.deltaTime * FadeSpeed);
	}

	#endregion

	#region Public

	public void SetWantedVolume(float vol) {
		if (WantedVolume <= 0 && vol > 0) {
			Source.Play();
		}
		WantedVolume = vol;
	}

	#endregion
	[ContextMenu("Set Wanted 1")]
	void SetWantedVolumeToOne()
	{
		SetWantedVolume(1);
	}

	#endregion

}
