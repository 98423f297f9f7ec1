/*
 * Looks up per-sound volume settings by ID in one database asset, which is loaded from Resources
 * on first use and keeps separate lists for general, challenge and item sounds. Each getter loads
 * the asset if needed and searches its list. On a miss it logs a warning and returns a shared
 * silent fallback.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioInfoDatabase : MonoBehaviour
{
    static AudioInfoDatabase database;

    /// <summary>
    /// Every failed lookup returns this same instance. With Volume 0, GetSoundVolume yields 0, so
    /// an unknown ID plays silently.
    /// </summary>
    static AudioInfo nullInfo = new AudioInfo()
        {
            ID = string.Empty,
            UseSoundEffectVolumeSlider = true,
            Volume = 0
        };

    public List<AudioInfo> GeneralData;
    public List<AudioInfo> ChallengeData;
    public List<AudioInfo> ItemData;

    public static void Load()
    {
        if (database != null)
            return;

        // Needs an asset of this type named _AudioInfoDatabase in a Resources folder, because the
        // getters use the result directly.
        database = Resources.Load<AudioInfoDatabase>("_AudioInfoDatabase");
    }

	public static AudioInfo GetChallengeData(string id)
	{
        if (database == null)
            Load();

        AudioInfo info = database.ChallengeData.Find(t => t.ID == id);

		if(info != null)
		{
			return info;
		}

		Debug.LogWarning("Invalid audio info item: " + id);
        return nullInfo;
	}

    public static AudioInfo GetGeneralData(string id)
    {
        if (database == null)
            Load();

        AudioInfo info = database.GeneralData.Find(t => t.ID == id);

        if(info != null)
        {
			Debug.Log("Got challenge sound data for: " + id);
            return info;
        }

		Debug.LogWarning("Invalid audio info item: " + id);
        return nullInfo;
    }

	public static AudioInfo GetItemData(string id)
	{
		if (database == null)
			Load();

		AudioInfo info = database.ItemData.Find(t => t.ID == id);
		
		if(info != null)
		{
			Debug.Log("Got challenge sound data for: " + id);
			return info;
		}
		
		Debug.LogWarning("Invalid audio info item: " + id);
		return nullInfo;
	}
}

[System.Serializable]
public class AudioInfo
{
    public string ID;

    [Range(0, 1)]
    public float Volume = 1;
    public bool UseSoundEffectVolumeSlider = true;

    public float GetSoundVolume()
    {
        // The effect-volume setting scales the result only when the flag is set. For example,
        // Volume 0.5 with EFFECT_SOUND at 0.8 gives 0.4, and without the flag it gives 0.5.
        return Volume * (UseSoundEffectVolumeSlider ? SoundManager.EFFECT_SOUND : 1);
    }
}
