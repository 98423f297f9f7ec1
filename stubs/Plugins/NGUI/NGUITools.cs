// Replacement for the NGUI UI library's NGUITools, written from the game's callers (PlaySound, RandomRange) and
// the helpers the other replacements here use.
using UnityEngine;

public static class NGUITools
{
	public static float soundVolume = 1f;

	/// <summary>Plays the clip once on an AudioSource of the main camera's object (added if missing) and returns it.</summary>
	public static AudioSource PlaySound(AudioClip clip) { return PlaySound(clip, 1f, 1f); }
	public static AudioSource PlaySound(AudioClip clip, float volume) { return PlaySound(clip, volume, 1f); }
	public static AudioSource PlaySound(AudioClip clip, float volume, float pitch)
	{
		volume *= soundVolume;
		if (clip == null || volume <= 0.01f) return null;
		Camera cam = Camera.main;
		if (cam == null) cam = Object.FindObjectOfType<Camera>();
		if (cam == null || !cam.gameObject.activeInHierarchy) return null;
		AudioSource source = cam.GetComponent<AudioSource>();
		if (source == null) source = cam.gameObject.AddComponent<AudioSource>();
		source.pitch = pitch;
		source.volume = volume;
		source.PlayOneShot(clip);
		return source;
	}

	/// <summary>Random integer from min to max, both included.</summary>
	public static int RandomRange(int min, int max)
	{
		if (min == max) return min;
		return Random.Range(min, max + 1);
	}

	/// <summary>Instance of prefab under parent, with the parent's layer and an identity local transform.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab) as GameObject;
		if (go != null) Attach(parent, go);
		return go;
	}

	static void Attach(GameObject parent, GameObject go)
	{
		if (parent == null) return;
		Transform t = go.transform;
		t.parent = parent.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		go.layer = parent.layer;
	}

	/// <summary>Activates the object, and its children too when none of them is active; or deactivates it.</summary>
	public static void SetActive(GameObject go, bool state)
	{
		if (go == null) return;
		if (state) Activate(go.transform);
		else go.SetActive(false);
	}

	static void Activate(Transform t)
	{
		t.gameObject.SetActive(true);
		for (int i = 0; i < t.childCount; ++i)
			if (t.GetChild(i).gameObject.activeSelf) return;
		for (int i = 0; i < t.childCount; ++i) Activate(t.GetChild(i));
	}

	/// <summary>Component T on the object or its nearest parent having one.</summary>
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}

	public static void Destroy(Object obj)
	{
		if (obj == null) return;
		GameObject go = obj as GameObject;
		if (go != null) go.transform.parent = null;
		Object.Destroy(obj);
	}
}
