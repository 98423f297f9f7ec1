/*
 * Placeholder ability that is never available, never chosen by AI, and whose chain only yields one
 * frame.
 */
using System.Collections;

public class BlankAbility : Ability
{
	public override bool NewIsAvailable(UpdatedCombatChallengeEntity caster)
	{
		return false;
	}

	public override bool CanAICast(UpdatedCombatChallengeEntity caster)
	{
		return false;
	}

	protected override System.Collections.IEnumerator CastChain(AbilityContext context)
	{
		yield return null;
	}
}
