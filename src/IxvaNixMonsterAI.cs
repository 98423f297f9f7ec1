/*
 * DefaultCombatAI variant that keeps the current turn's ability in a field so target selection can
 * react to it. For the teammate-attack ability the target comes from the player team with IxvaNix
 * removed; otherwise it comes from the opposing team. AddMonsterComboAttack adds a dominant combo
 * skill to SkillData and raises SkillChance.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class IxvaNixMonsterAI : DefaultCombatAI
{
	private Ability ability = null;
    public override AbilityContext DoTurn()
    {
		// Reset each turn so GetRandomPlayerEntity never sees the previous turn's ability.
		ability = null;
		if (this.canSelectSpecialAbility && ExtRandom<bool>.Chance(SpecialSkillChance) && this.SpecialSkillData != null && this.SpecialSkillData.Count > 0)
        {
			// Cleared before the pick, unlike the base, so ValidateAbility already sees it false.
			this.canSelectSpecialAbility = false;
            ability = GetRandomSpecialAbility();
            if (ability != null)
            {
				return PrepareContext(ability);
            }
        }
		
        if (ExtRandom<bool>.Chance(SkillChance) && this.SkillData.Count > 0)
        {
            ability = GetRandomAbility();
            if (!ability.CanAICast(this.Owner))
            {
                Debug.Log("Using default attack because " + ability.SpellName + " failed canCast");
                ability = this.Owner.AttackAblity;
            }
        }
        else
        {
            ability = this.Owner.AttackAblity;
        }
		// Unlike the base, every exit leaves canSelectSpecialAbility false and this method never
		// sets it true, so after the first turn a special needs the flag set from elsewhere. This
		// override also has no DEFEND step.
		this.canSelectSpecialAbility = false;
		return PrepareContext(ability);
    }
	
    protected override UpdatedCombatChallengeEntity GetRandomPlayerEntity ()
	{
		var isPlayerTeam = !this.Owner.OnPlayerTeam;
        List<UpdatedCombatChallengeEntity> list;

        // The teammate attack picks from the player team, minus IxvaNix.
        if (ability != null && ability is IxvaNixMonsterAttackTeamMateAbility)
        {
			isPlayerTeam = true;
			list = this.Challenge.GetEntities(isPlayerTeam, true).ToList();
			// A null here makes PrepareContext mark the turn skipped.
			if (list.Count == 1) { //only IxvaNix is alive... call all team attack
				return null;
			}
			//remove IxvaNix its the only ally and cant retarget him
			for (int i = 0; i < list.Count; i++) {
				// Only the first IxvaNix entity is removed, so a three-entity team shrinks to two.
				if (list[i] is UpdatedCombatChallengeEntity_IxvaNix) {
					list.RemoveAt(i);
					break;
				}
			}
		}
		else
		{
			list = this.Challenge.GetEntities(isPlayerTeam, true).ToList();
			
		}
		
		
		if (list.Count > 0)
		{
			// Logs list[0], which need not be the entity finally chosen.
			Debug.Log("IXVANIX Monster Target Selected: "+list[0].Name);
		}
        
        if (this.Challenge == null)
        {
            Debug.LogError(this.name + " :@@@ Has a Null Challenge Object!!!!");
        }

        if (list == null || list.Count == 0)
        {
            Debug.LogError(this.name + " could not find any targets to select from!!!!");
        }

        var chanceList = new int[list.Count];
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] != null && list[i].IsAlive)
            {
                chanceList[i] = (int)(list[i].getAttackedProbability * 100);
            }
            else
            {
                chanceList[i] = 0;
            }
        }

        if (list.Count == 0)//was erroring out at null reference
        {
            return null;
        }
        return ExtRandom<UpdatedCombatChallengeEntity>.WeightedChoice(list, chanceList);
	}
	
	/// <summary>
	/// Adds the monster combo attack to this list
	/// </summary>
	public void AddMonsterComboAttack()
	{
		// Does nothing if the combo is already present. Otherwise every existing entry gets (0.95
		// - 0.9) divided by the entry count. With two skills, each gets about 0.025 and a
		// truncated weight of 2, against the combo's weight near 95.
		bool hasCombo = false;
        if(SkillData != null && SkillData.Count > 0)
		{
			foreach(AISkillData data in SkillData)
			{
				if(data.SkillId == "IXVANIX_MONSTER_COMBO")
				{
					hasCombo = true;
					break;
				}
			}
		}
		if(!hasCombo)
		{
			AISkillData item = new AISkillData();
			item.SkillId = "IXVANIX_MONSTER_COMBO";
			item.ChanceToUse = 0.95f;
			float adj = (0.95f-0.9f)/(float)SkillData.Count;
			
			foreach(AISkillData data in SkillData)
			{
				data.ChanceToUse = adj;
			}
			SkillData.Add(item);
			this.SkillChance = 0.55f;
		}
	}
}
