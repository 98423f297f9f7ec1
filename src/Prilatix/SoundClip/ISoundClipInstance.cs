using UnityEngine;

namespace Prilatix.SoundClip
{
	/// <summary>
	/// A player of SoundClips, optionally on a target transform.
	/// </summary>
	public interface ISoundClipInstance
	{
		void Play(SoundClip sClip);
		void Play(SoundClip sClip, Transform targetTransform);
		void Stop(SoundClip sClip);
		void Stop(SoundClip sClip, Transform targetTransform);
	}
}
