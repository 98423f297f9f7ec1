/*
 * Names the animation a combat entity plays, either by typed name or by an assigned clip, and
 * holds the point in it used to time a tap circle.
 */
using UnityEngine;

[System.Serializable]
public class CombatEntityAnimationData
{
	[SerializeField]
	[Tooltip("Name of Animation Clip.")]
	private string animationName;

	[SerializeField]
	[Tooltip("Use animation clip instead of finding clip using animation name.")]
	private bool useClip;

	[SerializeField]
	private AnimationClip animationClip;

	[Tooltip("Used to calculate time for tap circle")]
	public float hitPercentage = 1.0f;

	/* Accessors */
	public string AnimationName 
	{ 
		get 
		{ 
			string res = string.Empty;
			// Falls back to the typed name when useClip is set but no clip is assigned.
			if (useClip && animationClip != null) 
			{
				res = animationClip.name;
			} 
			else 
			{
				res = animationName;
			}
			return res;
		} 
	}
	public AnimationClip AnimationClip { get { return animationClip; } }
	public bool UseClip { get { return useClip; } }
}
