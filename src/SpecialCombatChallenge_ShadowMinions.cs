/*
 * Handles the end of each resolved ability in the shadow minions fight. It notifies the
 * ChallengeObserver, records item use and analytics, then ends the challenge if needed or passes
 * control on. The player wins when every entity from GetEntities(false, true) is stunned or when
 * the opposing team has no units left, and loses when the player team is empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpecialCombatChallenge_ShadowMinions : UpdatedCombatChallenge
{
	protected override void contextFinished(AbilityContext obj)
	{
		Ability ability = InstancedMonoBehaviour<AbilityData>.Instance.GetAbility(obj.SpellId);
		// The observer is told before any end check, so it sees the ability even when this context
		// ends the challenge.
		InstancedMonoBehaviour<ChallengeObserver>.Instance.OnAbilityExecuted(this, obj);
		IsExecutingAction = false;
		if (this.aiIsExecuting)
		{
			this.aiIsExecuting = false;
		}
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
		else if (obj.NewCaster.OnPlayerTeam)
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
		// A single unstunned entity clears the flag and stops the scan.
		bool allStunned = true;
		foreach (UpdatedCombatChallengeEntity item in GetEntities(false, true))
		{
			if (!item.IsStunned)
			{
				allStunned = false;
				break;
			}
		}
		if (allStunned && GetEntities(false, true).GetEnumerator().Current != null)
		{
			allStunned = false;
		}
		if (allStunned)
		{
			StartCoroutine(EndChallenge(ChallengeOutcome.PLAYER_WIN));
			return;
		}
		if (TeamUnitsLeft(true) <= 0)
		{
			StartCoroutine(EndChallenge(ChallengeOutcome.PLAYER_LOSS));
			return;
		}
		if (TeamUnitsLeft(false) <= 0)
		{
			StartCoroutine(EndChallenge(ChallengeOutcome.PLAYER_WIN));
			return;
		}
		// Enemy contexts run the next queued one. A player's turn-using, non-signature ability
		// runs the next one only while the queue holds contexts, and otherwise ends the turn.
		if (!obj.NewCaster.OnPlayerTeam || (!obj.IsSignatureSkill && obj.UsesTurn && this.currentCombatContextsList.Count > 0))
		{
			this.ExecuteNextContextInExecutionList();
		}
		else if (!obj.IsSignatureSkill && obj.UsesTurn)
		{
			StartCoroutine(TurnEnded());
		}
	}
}
