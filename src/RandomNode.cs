/*
 * Plays one randomly chosen child IPlayable on each Play call, while ApplyPlaybackSettings and
 * Stop reach every child. Before playing, it copies its own mixer group onto each child that does
 * not set overrideParentMixerGroup, so whichever child is picked inherits this routing. OnEnable
 * rebuilds the child list from the direct children.
 */
#pragma warning disable 414
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class RandomNode : AudioNode, IPlayable, IPlaybackSettings
{
	public List<IPlayable> playableNodes = new List<IPlayable>();

	public void ApplyPlaybackSettings(float volume, float pitch, float pan, float delay)
	{
		if (playableNodes.Count == 0 || playableNodes == null)
			return;

		foreach (IPlayable node in playableNodes)
		{
			IPlaybackSettings ps = node as IPlaybackSettings;
			ps.ApplyPlaybackSettings(volume * nodevolume, pitch * nodePitch, pan + nodePan, delay + nodeDelay);
		}
	}

	public void Play(float volume, float pitch, float pan, float delay, RuntimeParameters runtimeParameters)
	{
		runtimeParameters.UpdateParameters(this);

		if (playableNodes.Count == 0 || playableNodes == null)
			return;

		// The int overload excludes the upper bound, so three children give index 0, 1 or 2.
		int randomNode = Random.Range(0, playableNodes.Count);
        var nodes = playableNodes.Cast<AudioNode>().ToList();
        // Every child gets the mixer group here, not only the one that will play.
        foreach (AudioNode node in nodes)
        {
            if (!node.mixerGroupProperties.overrideParentMixerGroup)
                node.mixerGroupProperties.mixerGroup = mixerGroupProperties.mixerGroup;
        }
        playableNodes[randomNode].Play(volume * nodevolume, pitch * nodePitch, pan + nodePan, delay + nodeDelay, runtimeParameters);
	}

	public void Stop()
	{
		if (playableNodes.Count == 0 || playableNodes == null)
			return;
		
		foreach (IPlayable node in playableNodes)
		{
			node.Stop();
            AudioNode audioNode = node as AudioNode;
            // After each child is stopped, its isPlaying flag is cleared here as well.
            audioNode.isPlaying = false;
		}
	}

	public override void OnEnable()
	{
		base.OnEnable();
        GetChildNodes();
    }

    public void GetChildNodes()
    {
        playableNodes.Clear();
        playableNodes = TransformExtensions.GetChildren(transform).Select(c => c.GetComponent<IPlayable>()).Where(p => p != null).ToList();
    }
}
