/*
 * Adds a single-clip counter attack to the shared combat entity and idles it after base start-up.
 */
using System.Collections;
using UnityEngine;

public class UpdatedCombatChallengeEntity_RiotGuardSpike : UpdatedCombatChallengeEntity, IRiotGuardCounterAttackAbility {

	public CombatEntityAnimationData counterAttackAnimation;
	
	/// <summary>
	/// Waits the clip's length when named, then one frame, before returning to idle.
	/// </summary>
	public IEnumerator PlayCounterAttackAnimation()
	{	
		string anim = counterAttackAnimation.AnimationName;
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
