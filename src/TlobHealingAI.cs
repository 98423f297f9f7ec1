/*
 * Each turn targets Nate with TLOB_HEAL, but marks the turn skipped while Nate's HealthInPercent
 * is at least 0.75.
 */
using UnityEngine;

public class TlobHealingAI:CombatChallengeAI
{

	public override AbilityContext DoTurn()
	{
		var ability = InstancedMonoBehaviour<AbilityData>.Instance.GetAbility("TLOB_HEAL");
		var context = ability.GetContext(this.Owner);
		context.AddNewTarget(this.Challenge.Nate);

		if(this.Challenge.Nate.HealthInPercent>=0.75f)
		{
			context.SkipTurn = true;
		}

		return context;
	}
}
