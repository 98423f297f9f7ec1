namespace Prilatix.SoundClip
{
	/// <summary>
	/// How a SoundClip picks from its entries: the first only, one at random, the next in
	/// order, or all at once.
	/// </summary>
	public enum SoundClipTriggerMode
	{
		SFX,
		RANDOM,
		SEQUENCE,
		MULTI
	}
}
