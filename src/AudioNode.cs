using System;
using UnityEngine.Audio;

/// <summary>
/// Base of the audio nodes. A parent hands its settings down the tree: volume and pitch multiply
/// by nodevolume and nodePitch, pan and delay add nodePan and nodeDelay, so the defaults change
/// nothing.
/// </summary>
public abstract class AudioNode : Node
{
	[Serializable]
	public struct MixerGroupProperties
	{
		public AudioMixerGroup mixerGroup;
		/// <summary>
		/// When false, a parent RandomNode hands its own mixer group down to this node.
		/// </summary>
		public bool overrideParentMixerGroup;
	}

	public float nodevolume = 1f;
	public float nodePitch = 1f;
	public float nodePan = 0f;
	public float nodeDelay = 0f;

	public MixerGroupProperties mixerGroupProperties;

	public bool isPlaying;
}
