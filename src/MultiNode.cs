/*
 * Sends playback to every direct child that has an IPlayable. Play and ApplyPlaybackSettings
 * multiply volume and pitch by this node's values and add its pan and delay before passing them
 * down, and Stop is forwarded to each child. OnEnable rebuilds the child list, so children added
 * later are not reached until GetChildNodes runs again.
 */
#pragma warning disable 414
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MultiNode : AudioNode, IPlayable, IPlaybackSettings
{
	public List<IPlayable> playableNodes = new List<IPlayable>();

	public void ApplyPlaybackSettings(float volume, float pitch, float pan, float delay)
	{
		if (playableNodes.Count == 0 || playableNodes == null)
			return;

		foreach (IPlayable node in playableNodes)
		{
			IPlaybackSettings ps = node as IPlaybackSettings;
			// For example, volume 0.5 with nodevolume 0.8 reaches the child as 0.4, and delay 0.1
			// with nodeDelay 0.2 reaches it as 0.3.
			ps.ApplyPlaybackSettings(volume * nodevolume, pitch * nodePitch, pan + nodePan, delay + nodeDelay);
		}
	}

	public virtual void Play(float volume, float pitch, float pan, float delay, RuntimeParameters runtimeParameters)
	{
		// This mutates the local copy before the empty check, and each child receives that updated
		// copy, so the runtime name nests one level per node.
		runtimeParameters.UpdateParameters(this);

		if (playableNodes.Count == 0 || playableNodes == null)
			return;

		foreach (IPlayable node in playableNodes)
		{
			node.Play(volume * nodevolume, pitch * nodePitch, pan + nodePan, delay + nodeDelay, runtimeParameters);
		}
	}

    [Renronex.DebugButton]
    public virtual void Stop()
	{
		if (playableNodes.Count == 0 || playableNodes == null)
			return;

		foreach (IPlayable node in playableNodes)
		{
			node.Stop();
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
        // One entry per direct child that has an IPlayable, in sibling order.
        playableNodes = TransformExtensions.GetChildren(transform).Select(c => c.GetComponent<IPlayable>()).Where(p => p != null).ToList();
    }

}
