/*
 * Singleton that collects the SoundClipManager components on its object and active children at
 * Start and finds them by GameObject name. The static PlaySound helpers send a clip name or clip
 * to the named manager. They do nothing for an empty name, a null clip or an unknown manager.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundManager : InstancedMonoBehaviour<SoundManager>
{
	public List<SoundClipManager> managers;
	public List<AudioClip> Clips;
    /// <summary>
    /// Static volume levels; the waypoint sound effects multiply by EFFECT_SOUND.
    /// </summary>
    public static float MUSIC_VOLUME = 0.1f;
    public static float EFFECT_SOUND = 0.25f;

    void Start()
	{
		foreach(SoundClipManager manager in GetComponentsInChildren<SoundClipManager>())
		{
			// Appends to the serialized list, so entries set in the inspector stay, and Find
			// returns the first match by name.
			managers.Add(manager);
		}
	}
	
	public SoundClipManager GetManager(string name)
	{
		return managers.Find(x=> x.name == name);
	}
	
	public T GetManager<T>(string name) where T : SoundClipManager 
	{
		// Returns null when no name matches; a matching manager of another type throws on the
		// cast.
		return (T)(managers.Find(x=> x.name == name));
	}
	
	public static void PlaySound(string managerName, string audioClipName, float volume) 
	{
		if(audioClipName == string.Empty)
			return;
		SoundClipManager manager = SoundManager.Instance.GetManager(managerName);
		if(manager != null)
			manager.PlayClip(audioClipName, volume);
	}
	
	public static void PlaySound(string managerName, AudioClip clip, float volume) 
	{
		if(clip == null)
			return;
		SoundClipManager manager = SoundManager.Instance.GetManager(managerName);
		if(manager != null)
			manager.PlayClip(clip, volume);
	}
	
}
