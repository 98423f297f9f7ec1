/*
 * When it starts, it makes the assigned entity play the sitting animation, stopping any other
 * animations, if both the entity and its Animation are set.
 */
using UnityEngine;

public class SimonSaysPCSit : MonoBehaviour {

	public UpdatedCombatChallengeEntity pc;

	public string sitAnimationName = "Sitting";

	public void Start()
	{
		if( pc && pc.Animation )
		{
			pc.Animation.Play( sitAnimationName, PlayMode.StopAll );
		}
	}

}
