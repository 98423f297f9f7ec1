/*
 * Base for combat AIs. Initialize stores the owner entity and challenge that subclasses use, and
 * DoTurn returns the chosen AbilityContext, here null.
 */
using UnityEngine;

public abstract class CombatChallengeAI: MonoBehaviour
{
	public bool isOnlySupport = true;

	protected UpdatedCombatChallengeEntity Owner {get;set;}
	protected UpdatedCombatChallenge Challenge {get;set;}

	public virtual void Initialize(UpdatedCombatChallengeEntity owner, UpdatedCombatChallenge challenge)
	{
		Owner = owner;
		Challenge = challenge;
	}

	public virtual AbilityContext DoTurn()
	{
		return null;
	}
}
