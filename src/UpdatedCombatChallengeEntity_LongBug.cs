/*
 * Gives a summoned-insect entity a rush ability animation: it plays the rush clip without queuing
 * and waits for its length. An empty name is logged as an error.
 */
using UnityEngine;
using System.Collections;
using SolnoVik.V3.Gameplay.CombatChallenge.EntityImplementations;

public class UpdatedCombatChallengeEntity_LongBug : UpdatedCombatChallengeEntity_SummonedInsects, IRushAbility
{	
	[Header("Long Bug Special Animations")]	
	[SerializeField]
	private CombatEntityAnimationData rushAnimation;

	#region IRushAbility

	public IEnumerator PlayRushAnimation(AbilityContext context)
	{
		// With no asset the method skips the wait and yields one frame.
		if (rushAnimation != null)
		{
			string animName = rushAnimation.AnimationName;
			
			float length = 0;
			
			if (animName != string.Empty)
			{
				PlayAnimation(animName, false);
				length = GetAnimationLength(animName);
			}
			else
			{
				Debug.LogError("Long Bug Rush Animation not set!");
			}
			
			yield return new WaitForSeconds(length);
		}
		
		yield return null;
	}

	#endregion
}
