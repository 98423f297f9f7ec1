/*
 * Opens and closes a door by playing one named animation forward or backward on PlayAnimationOn,
 * and swaps a green and a red light object to match; the Animation and both lights may be left
 * unset.
 */
using UnityEngine;

public class TechDoorOpenable : MonoBehaviour
{
    public string AnimationToPlay;
    public Animation PlayAnimationOn;

    public GameObject GreenLight;
    public GameObject RedLight;

    public bool StartsOpen;

    void Start()
    {
        // A door that starts open runs the forward animation in Start rather than being placed
        // open at once.
        if (StartsOpen)
            Open();
    }

    public void Open()
    {

        if (PlayAnimationOn != null)
        {
            PlayAnimationOn[AnimationToPlay].speed = 1f;
            PlayAnimationOn.Play(AnimationToPlay);
        }

        if (GreenLight)
            GreenLight.SetActive(true);

        if (RedLight)
            RedLight.SetActive(false);
    }

    public void Close()
    {
        if (PlayAnimationOn != null)
        {
            PlayAnimationOn[AnimationToPlay].speed = -1f;
            // Speed -1 with normalized time 1 plays the same clip in reverse, from its last frame
            // back to the start.
            PlayAnimationOn[AnimationToPlay].normalizedTime = 1f;
            PlayAnimationOn.Play(AnimationToPlay);
        }

        if (GreenLight)
            GreenLight.SetActive(false);

        if (RedLight)
            RedLight.SetActive(true);
    }
}
