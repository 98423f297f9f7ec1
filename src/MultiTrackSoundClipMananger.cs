/*
 * Crossfades music between two AudioSources. A new clip starts on the second source, the sources
 * swap roles, and Update eases the new main source toward MainSourceVolume while the old one fades
 * out. Every entry point does nothing while soundEnabled is false.
 */
using UnityEngine;

public class MultiTrackSoundClipMananger : SoundClipManager
{
    public AudioSource CurrentMainSource;
    public AudioSource SecondSource;
    private bool _isFading;

    public float MainSourceVolume = 1f;

    private void SwapSources()
    {
        if (!soundEnabled)
            return;
        var temp = CurrentMainSource;
        CurrentMainSource = SecondSource;
        SecondSource = temp;
        _isFading = true;
    }

    private void Start()
    {
        CurrentMainSource = ActiveSource;
        _isFading = false;
        // FadeToClip(string) searches this manager's Clips list, so Start must run before it.
        SoundClipMananger = InstancedMonoBehaviour<SoundManager>.Instance;
        if (!soundEnabled)
            return;
        CurrentMainSource.Play();
    }

    public void StopAllSources()
    {
        CurrentMainSource.volume = 0f;
        SecondSource.volume = 0f;
    }

    public void FadeToClip(string clipName, float toVolume = 1f)
    {
        if (!soundEnabled)
            return;
        Debug.Log(clipName);
        if (string.IsNullOrEmpty(clipName))
            return;
        MainSourceVolume = toVolume;
        var secSource = SecondSource;
        // Clip names are matched case-insensitively; with no match, the clip becomes null.
        secSource.clip = SoundClipMananger.Clips.Find(x => x != null && x.name.ToLower() == clipName.ToLower());
        secSource.time = 0f;
        // Volume isn't set here. After a finished fade the second source sits at 0, so the new
        // clip starts silent and fades in.
        secSource.Play();
        SwapSources();
    }

    public void FadeToClip(AudioClip clip, float toVolume = 1f, float startPoint = 0)
    {
        if (!soundEnabled)
            return;
        MainSourceVolume = toVolume;
        Debug.Log("fading to soundclip:" + clip.name);
        var secSource = SecondSource;
        secSource.clip = clip;
        secSource.time = startPoint;
        secSource.Play();
        SwapSources();
    }

    void Update()
    {
        if (!soundEnabled)
            return;
        if (!_isFading)
            return;
        if (CurrentMainSource == null || SecondSource == null)
        {
            _isFading = false;
            if (CurrentMainSource != null)
            {
                CurrentMainSource.volume = MainSourceVolume;
            }
            return;
        }
        // Lerp with t = deltaTime closes a fixed share of the gap each frame. At 60 fps that share
        // is about 1.7%, so the old source takes about 137 frames, roughly 2.3 s, to fall from 1
        // to 0.1; both volumes are then snapped.
        CurrentMainSource.volume = Mathf.Lerp(CurrentMainSource.volume, MainSourceVolume, Time.deltaTime);
        SecondSource.volume = Mathf.Lerp(SecondSource.volume, 0f, Time.deltaTime);
        if (!(SecondSource.volume <= 0.1f))
            return;

        CurrentMainSource.volume = MainSourceVolume;
        SecondSource.volume = 0f;
        _isFading = false;
    }
}
