using UnityEngine;

/// <summary>
/// Click feedback of a button, played through the SoundManager's "UI" clips.
/// </summary>
public class UIPlayManagedSound : MonoBehaviour
{
    public void Play()
    {
        SoundManager.PlaySound("UI", "woodblock", SoundManager.EFFECT_SOUND);
    }
}
