/*
 * On wake, sets one clip's playback speed on a legacy Animation component when both are assigned.
 */
using UnityEngine;

public class SetAnimationSpeed : MonoBehaviour {

	public Animation animation;
	public AnimationClip animationClip;
	public float speed;
	
	void Awake()
	{
		if (animation != null && animationClip != null) 
		{
			animation[animationClip.name].speed = speed;
		}
	}
	
	void Start () 
	{

	}
	
	void Update () {
	
	}
}
