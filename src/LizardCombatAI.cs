/*
 * When the owner is raged, clears the rage, blocks specials and uses the rage ability; if that
 * lookup fails, or without rage, the default turn runs.
 */
using UnityEngine;

public class LizardCombatAI:DefaultCombatAI
{
	public string rageAttackAbilityID = "COMBO_3_ATTACKS_LIZARD";

	public override AbilityContext DoTurn()
	{
		if(this.Owner == null)
		{
			Debug.LogError("Lizard combat AI has a null Owner object. Should not happen!!");
		}

		if(this.Owner != null && this.Owner.IsRaged)
		{
			this.canSelectSpecialAbility = false;
			this.Owner.IsRaged = false;
			var ability = InstancedMonoBehaviour<AbilityData>.Instance.GetAbility(rageAttackAbilityID);
			if(ability!=null)
			{
				return PrepareContext(ability);
			}
		}
		
		return base.DoTurn();
	}
}
