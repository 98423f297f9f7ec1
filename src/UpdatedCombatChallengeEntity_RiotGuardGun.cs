/*
 * Adds a fire-gun animation and a gunEndSocket reference to the shared combat entity, which idles
 * after base start-up.
 */
using System;
using System.Collections;
using UnityEngine;

public class UpdatedCombatChallengeEntity_RiotGuardGun : UpdatedCombatChallengeEntity {
	[Header("Riot Guard Special Animations")]
	public CombatEntityAnimationData fireGunAnimation;

	[Header("Riot Guard Object References")]
	public GameObject gunEndSocket;

	/// <summary>
	/// Waits the fire clip's length, or nothing if unnamed, then one frame, then returns to idle.
	/// </summary>
	public IEnumerator PlayFireGunAnimation()
	{
		string anim = fireGunAnimation.AnimationName;
		if ( anim != string.Empty )
		{
			PlayAnimation(anim);
			float length = GetAnimationLength(anim);
			yield return new WaitForSeconds(length);
		}
		
		yield return null;
		PlayIdleAnimation();
	}

	protected override void Start()
	{
		base.Start();
		PlayIdleAnimation();
	}

}
