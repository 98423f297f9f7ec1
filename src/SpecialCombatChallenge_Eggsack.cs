/*
 * Turn handling for a combat challenge that contains an eggsack. After each ability context
 * finishes, it updates the eggsack, logs item use and then decides the next step. That step is
 * ending the challenge, running the next queued context or ending the turn. Fleeing is allowed
 * only while every non-eggsack entity is stunned.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

using Object = UnityEngine.Object;

public class SpecialCombatChallenge_Eggsack : UpdatedCombatChallenge
{
	protected override void contextFinished(AbilityContext obj)
	{
		Ability ability = InstancedMonoBehaviour<AbilityData>.Instance.GetAbility(obj.SpellId);
		Debug.Log("finished");
		IsExecutingAction = false;
		if (aiIsExecuting)
		{
			aiIsExecuting = false;
		}
		// Computed once before any branch; here it is used only in the log line.
		bool allInsectsStunned = AllInsectsStunned();
		foreach (UpdatedCombatChallengeEntity i in GetEntities(false, true))
		{
			if (i is UpdatedCombatChallengeEntity_Eggsack)
			{
				UpdatedCombatChallengeEntity_Eggsack eggsack = (UpdatedCombatChallengeEntity_Eggsack)i;
				// Only the first eggsack found is updated, because the loop breaks after it.
				eggsack.canBeTarget = true;
				Debug.Log("Eggsack can be target : " + allInsectsStunned);
				break;
			}
		}
		// An item use only marks the equipped slot and logs; the end-of-challenge and turn checks
		// below are skipped for that call.
		if (obj is ItemAbilityContext)
		{
			ItemAbilityContext itemAbilityContext = (ItemAbilityContext)obj;
			if (itemAbilityContext.WasUsed)
			{
				InstancedMonoBehaviour<PlayerInventory>.Instance.EquippedItemsUsed[itemAbilityContext.ItemIndex] = true;
			}
			UnityAnalyticsWrapper.CustomEvent("PotionUsed", new Dictionary<string, object>
			{
				{
					"Name", 
					itemAbilityContext.Item.ToString()
				}, 
				{
					"SceneName", 
					Application.loadedLevelName
				}, 
				{
					"ChallengeName", 
					base.name
				}
			});
		}
		else if (TeamUnitsLeft(true) <= 0)
		{
			StartCoroutine(EndChallenge(ChallengeOutcome.PLAYER_LOSS));
		}
		else if (TeamUnitsLeft(false) <= 0)
		{
			StartCoroutine(EndChallenge(ChallengeOutcome.PLAYER_WIN));
		}
		else if (!obj.NewCaster.OnPlayerTeam || (!obj.IsSignatureSkill && obj.UsesTurn && currentCombatContextsList.Count > 0))
		{
			ExecuteNextContextInExecutionList();
		}
		else if (!obj.IsSignatureSkill && obj.UsesTurn)
		{
			StartCoroutine(TurnEnded());
		}
		// Logged for any player caster, including after an item use or when the challenge has just
		// ended.
		if (obj.NewCaster.OnPlayerTeam)
		{
			UnityAnalyticsWrapper.CustomEvent("AbilityUsed", new Dictionary<string, object>
			{
				{
					"Name", 
					ability.LocalizedName
				}, 
				{
					"SceneName", 
					Application.loadedLevelName
				}, 
				{
					"ChallengeName", 
					base.name
				}
			});
		}
	}

	public override bool IsFleeAvailable()
	{
		// Both the base CanFlee flag and the stun check must hold.
		return CanFlee && AllInsectsStunned();
	}

	private bool EggsackAlive()
	{
		foreach (UpdatedCombatChallengeEntity entity in GetEntities(false, true))
		{
			if (entity is UpdatedCombatChallengeEntity_Eggsack)
			{
				return true;
			}
		}
		return false;
	}

	private bool AllInsectsStunned()
	{
		bool result = true;
		int num = 0;
		IEnumerable enemyEntities = GetEntities(false, true);
		foreach (UpdatedCombatChallengeEntity item in enemyEntities)
		{
			if (item is UpdatedCombatChallengeEntity_Eggsack)
			{
				continue;
			}
			num++;
			if (!item.Stunned)
			{
				result = false;
			}
		}
		Debug.Log("All Insect Stunned?? : Count: " + num + " stunned: " + result);
        // With no non-eggsack entities the count stays 0, so the result is false rather than
        // trivially true.
        if ( result && num > 0 )
        {
            return true;
        }
		return false;
	}
}
