/*
 * Each frame places a UIAnchor at ChallengeGUI's position for Target plus Offset, or parks it at a
 * far offset when there is no target.
 */
using UnityEngine;

public class AnchorLock : MonoBehaviour
{
	public UIAnchor Anchor;
	public Transform Target;
	public bool HideIfNoTarget;
	public Vector2 Offset;

	private void Update()
	{
		if (Target != null && Anchor != null)
		{
			Anchor.UpdateRelativeIfNeeded(ChallengeGUI.GetCenterAnchorPositionFromLock(Target) + Offset);
		}
	
		if (HideIfNoTarget && Target == null && Anchor != null)
		{
			// The x check limits this write to once.
			if (Anchor.relativeOffset.x > -1000f)
			{
				Anchor.relativeOffset = new Vector2(-1001f, -1000f);
				Anchor.enabled = true;
			}
		}
	}
}
