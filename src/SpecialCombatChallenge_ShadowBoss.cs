/*
 * Handles the end of each resolved ability in the shadow boss fight. It records item use and sends
 * analytics, then checks the win and loss conditions, and then either hands control to the next
 * queued context or ends the turn. Beyond the usual team checks, the player also wins once no
 * entity from GetEntities(false, true) is named "Shadow Boss", or once all of those entities are
 * stunned.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpecialCombatChallenge_ShadowBoss : UpdatedCombatChallenge
{
	protected override void contextFinished(AbilityContext obj)
	{
		Ability ability = InstancedMonoBehaviour<AbilityData>.Instance.GetAbility(obj.SpellId);
		UnityEngine.Debug.Log("finished");
		// The action and AI busy flags are cleared for every finished context, including one that
		// ends the challenge below.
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
				// A used item marks its equipped slot as spent, by slot index.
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
		// The end checks run in this order and the first match wins: boss missing (win), all
		// stunned (win), player team empty (loss), other team empty (win).
		if (!ShadowBossAlive())
		{
			StartCoroutine(EndChallenge(ChallengeOutcome.PLAYER_WIN));
			return;
		}
		if (AllEnemiesStunned())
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
		// Enemy contexts always continue the queue. A player's turn-using, non-signature ability
		// continues it only while contexts remain, and otherwise ends the turn. Signature skills
		// and abilities that use no turn do neither, so the player keeps acting.
		if (!obj.NewCaster.OnPlayerTeam || (!obj.IsSignatureSkill && obj.UsesTurn && this.currentCombatContextsList.Count > 0))
		{
			this.ExecuteNextContextInExecutionList();
		}
		else if (!obj.IsSignatureSkill && obj.UsesTurn)
		{
			StartCoroutine(TurnEnded());
		}
	}

	private bool ShadowBossAlive()
	{
		foreach (UpdatedCombatChallengeEntity item in GetEntities(false, true))
		{
			// The match is on the exact display name, so an entity with a different name counts as
			// the boss being gone and ends the fight as a win.
			if (item.Name == "Shadow Boss")
			{
				return true;
			}
		}
		return false;
	}

	private bool AllEnemiesStunned()
	{
		bool result = true;
		foreach (UpdatedCombatChallengeEntity item in GetEntities(false, true))
		{
			if (!item.Stunned)
			{
				result = false;
				break;
			}
		}
		if (result && GetEntities(false, true).GetEnumerator().Current != null)
		{
			result = false;
		}
		return result;
	}
}
