/*
 * DefaultCombatAI whose only change in behaviour is a ValidateAbility override gating the split
 * special ability.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using SolnoVik.V3.Gameplay.CombatChallenge.EntityImplementations;

public class SlimeCombatAI : DefaultCombatAI
{

	public string SplitAbilityID = "SLIME_SPLIT";

	public override AbilityContext DoTurn()
	{
		return base.DoTurn();
	}

	protected override bool ValidateAbility (string abilityName)
	{
		if (abilityName == SplitAbilityID)
		{
			List<UpdatedCombatChallengeEntity> aliveEnemies = (this.Owner.Challenge.GetEntities(false, true).ToList());
			var splitAbility = InstancedMonoBehaviour<AbilityData>.Instance.GetAbility(SplitAbilityID) as SplitAbility;

			// Split is valid only when specials are allowed, the list from GetEntities(false,
			// true) has exactly one entry, the owner can split and its health percentage is at
			// least minHPRequiredToSplit. The base DoTurn clears canSelectSpecialAbility only
			// after this check, so that condition holds there.
			if(this.canSelectSpecialAbility && this.Owner.Challenge != null && splitAbility != null && aliveEnemies.Count == 1 &&
			   (this.Owner as UpdatedCombatChallengeEntity_Slime).canSplit && this.Owner.HealthInPercent >= splitAbility.minHPRequiredToSplit)
			{
				Debug.Log("Validate Ability method of slime called AND RETURNING TRUE! alive enemies count being: "+ aliveEnemies.Count);
				return true;
			}
			Debug.Log("Validate Ability method of slime called AND RETURNING FALSE! alive enemies count being: "+aliveEnemies.Count);

			return false;
		}
		return base.ValidateAbility (abilityName);
	}
}
