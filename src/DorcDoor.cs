/*
 * Replays the door animation and closed-door sound every 4 to 8 random seconds while Running stays
 * true; if it is false at start, nothing plays.
 */
using UnityEngine;
using System.Collections;

public class DorcDoor : MonoBehaviour {
	
	public Animation Animation;
	public AnimationClip AnimationClip;
	public bool Running;
	
	public AudioSource ClosedDoorSource;

	IEnumerator Start()
	{
		while(Running)
		{
			if(!Running)
				break;
			
			Animation.Play(AnimationClip.name);
			ClosedDoorSource.Play();
			yield return new WaitForSeconds(UnityEngine.Random.Range(4f, 8f));
		}
	}
}
