/*
 * The ability is available only when every entity returned by GetEntities(false, true) is
 * humanoid; with no entities at all it is available.
 */
using UnityEngine;

public class NegotiateHumanAbility : NegotiateAbility
{
	public override bool NewIsAvailable(UpdatedCombatChallengeEntity caster)
	{
		foreach (UpdatedCombatChallengeEntity entity in caster.Challenge.GetEntities(false, true))
		{
			if (!entity.IsHumanoid())
			{
				return false;
			}
		}
		return true;
	}
}
