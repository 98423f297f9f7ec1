/*
 * Plays audio through one AudioSource, finding clips by name in the shared SoundManager clip list.
 * All public play calls end in the two private PlayClip overloads, which set the clip and volume,
 * rewind and play. PlayClips runs clips in sequence in a coroutine. With soundEnabled false, the
 * playing, seeking and stopping calls have no effect.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SoundClipManager : MonoBehaviour 
{
	public AudioSource ActiveSource;
	public SoundManager SoundClipMananger;
	public bool soundEnabled = true;
	
	void Start()
	{
		ActiveSource = GetComponent<AudioSource>();
		SoundClipMananger = InstancedMonoBehaviour<SoundManager>.Instance;

		// Only the object named BATTLEOVER loops its source.
		if (name == "BATTLEOVER")
			ActiveSource.loop = true;
	}
	

	public void PlayClip(string clipname, float volume)
	{
		if (!soundEnabled)
			return;
		PlayClip(ActiveSource, clipname, volume);
	}

	public void PlayClips(string[] clipNames, float[] volumes)
	{
		if (!soundEnabled)
			return;
		StartCoroutine(PlayClipChain(clipNames, volumes));
	}
	/// <summary>
	/// Starts each clip, then polls every frame until 0.2 s or less remain before starting the
	/// next, e.g. a 3 s clip hands over at 2.8 s. A null entry or a null source clip ends the
	/// chain, and volumes needs at least as many entries as clips. A name that is not found leaves
	/// the previous clip on the source, so the wait follows that clip.
	/// </summary>
	IEnumerator PlayClipChain(string[] clips, float[] volumes)
	{
		for(int i = 0; i < clips.Length; i++)
		{
			if(clips[i] == null)
				yield break;
			
			PlayClip(clips[i],volumes[i]);
			
			while(ActiveSource.clip != null)
			{
				//if total length - amount played is smaller than 1 tick (0.2)
				if(ActiveSource.clip.length - ActiveSource.time <= 0.2)
					break;

				yield return new WaitForEndOfFrame();
			}
			
			if(ActiveSource.clip == null)
				yield break;
		}
	}
	public void PlayClip(string clipname)
	{
		if (!soundEnabled)
			return;
		PlayClip(ActiveSource, clipname);
	}

	public void PlayClip(AudioClip clip, float volume)
	{
		if (!soundEnabled)
			return;
		PlayClip(ActiveSource, clip, volume);
	}

	public void PlayRandomClip(float volume, params string[] clipname)
	{
		if (!soundEnabled)
			return;
		// Random.Range with ints excludes the upper bound, so any index from 0 to Length - 1 can
		// be picked; an empty array throws.
		string select = clipname[Random.Range(0, clipname.Length)];
		PlayClip(select, volume);
	}

	public void PlayRandomClip(params string[] clipname)
	{
		// This overload does not check soundEnabled itself; PlayClip(string) does.
		string select = clipname[Random.Range(0, clipname.Length)];
		PlayClip(select);
	}

	#region Old Functions
	void PlayClip(AudioSource source, string clipname, float volume = 1)
	{
		if (!soundEnabled)
			return;
		// Matches names without regard to case and skips null entries; with duplicate names the
		// first in the list wins.
		AudioClip clip = SoundClipMananger.Clips.Find(x=> x != null && x.name.ToLower() == clipname.ToLower());
		if (clip == null)
		{
			Debug.LogWarning("Could not find clip: " + clipname);
			return;
		}
		
		if (OutputSounds())
			Debug.Log("Playing Sound: " + clip.name + "(" + volume + ")");
		
		source.time = 0.0f;
		source.clip = clip;
		source.volume = volume;
		source.Play();
		
	}

	void PlayClip(AudioSource source, AudioClip clip, float volume = 1)
	{
		if (!soundEnabled)
			return;
		if(OutputSounds())
		{
			if(clip == null)
				Debug.LogWarning("PLAYING NULL SOUND");
			else 
				Debug.Log ("Playing Sound: " + clip.name + "(" + volume + ")"); 
		}

		source.clip = clip;
		source.volume = volume;
		source.time = 0;
		source.Play ();
	}

	
	public void SkipToTime(float time)
	{
		if (!soundEnabled)
			return;
		ActiveSource.time = time;
	}
	#endregion
	
	/// <summary>
	/// Returns false, so the "Playing Sound" log lines in both private PlayClip overloads do not
	/// run.
	/// </summary>
	bool OutputSounds()
	{
		return false;
	}

	public void Stop()
	{
		if (!soundEnabled)
			return;
		Debug.Log("stopping " + ActiveSource);
		ActiveSource.Stop();
	}
}
