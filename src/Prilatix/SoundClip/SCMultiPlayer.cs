/*
 * A component implementing the sound-clip instance interface. Its play and stop overloads, with or
 * without a target transform, have no effect.
 */
using UnityEngine;

namespace Prilatix.SoundClip
{
    public class SCMultiPlayer : MonoBehaviour, ISoundClipInstance
    {
        public void Play(SoundClip sClip)
        {
        }

        public void Play(SoundClip sClip, Transform targetTransform)
        {
        }

        public void Stop(SoundClip sClip)
        {
        }

        public void Stop(SoundClip sClip, Transform targetTransform)
        {
        }
    }
}
