/*
 * Adds a two-part counter-attack animation to the shared combat entity and starts it idling after
 * base start-up.
 */
using System.Collections;
using UnityEngine;

public class UpdatedCombatChallengeEntity_RiotGuardBaton : UpdatedCombatChallengeEntity, IRiotGuardCounterAttackAbility {

	public CombatEntityAnimationData counterAttackAnimation_Part1;
	public CombatEntityAnimationData counterAttackAnimation_Part2;

	/// <summary>
	/// Plays part 1, then part 2, each waited for its own length and skipped if unnamed. One more
	/// frame passes before idle.
	/// </summary>
	public IEnumerator PlayCounterAttackAnimation()
	{
		string anim1 = counterAttackAnimation_Part1.AnimationName;
		if ( anim1 != string.Empty )
		{
			float length = GetAnimationLength(anim1);
			PlayAnimation(anim1);
			yield return new WaitForSeconds(length);
		}

		string anim2 = counterAttackAnimation_Part2.AnimationName;
		if ( anim2 != string.Empty )
		{
			float length = GetAnimationLength(anim2);
			PlayAnimation(anim2);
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
