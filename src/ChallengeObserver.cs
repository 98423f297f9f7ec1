/*
 * Singleton event hub for challenge life-cycle and combat events. Each On method raises its
 * matching event only when it has subscribers, passing the arguments straight through. OnStarted
 * and OnAbilityExecuted also maintain ExecutedAbilities, so the list holds the abilities executed
 * since the most recent start.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ChallengeObserver : InstancedMonoBehaviour<ChallengeObserver>
{

    /// <summary>
    /// Excluded from Unity serialization; cleared by OnStarted and appended to by OnAbilityExecuted
    /// in execution order.
    /// </summary>
    [NonSerialized]
    public List<AbilityContext> ExecutedAbilities = new List<AbilityContext>();

	public event Action<Challenge, Item> ItemUsed;
	public event Action<Challenge, bool> Started;
	public event Action<Challenge, ChallengeOutcome> Ended;
	public event Action<Challenge, bool> NewTurn;
	public event Action<Challenge, UpdatedCombatChallengeEntity, UpdatedCombatChallengeEntity> PostDamageDone;
	public event Action<Challenge, ChallengeOutcome> EndedPostClearedScreen;

	public event Action<Challenge, UpdatedCombatChallengeEntity> TargetSelectedForAbility;
	public event Action<Challenge, AbilityContext> AbilitySelected;
	public event Action<Challenge, AbilityContext> AbilityExecuted;

	public void OnItemUsed(Challenge challenge, Item item) {
		if (ItemUsed != null) {
			ItemUsed(challenge, item);
		}
	}

    /// <summary>
    /// Challenge.StartChallenge calls this with beforeInitialization true on its instant path. The
    /// list is cleared before Started fires, so listeners see an empty log.
    /// </summary>
    public void OnStarted(Challenge obj, bool beforeInitialization = false)
    {
        ExecutedAbilities.Clear();
        if (Started != null) {
            Started(obj, beforeInitialization);
        }
    }

    public void OnEnded(Challenge obj, ChallengeOutcome outcome)
    {
        if (Ended != null)
        {
            Ended(obj, outcome);
        }
    }

    public void OnNewTurn(Challenge obj, bool isPlayerTurn)
    {
        if (NewTurn != null)
        {
            NewTurn(obj, isPlayerTurn);
        }
    }

    public void OnDamageDone(Challenge obj, UpdatedCombatChallengeEntity attacker, UpdatedCombatChallengeEntity defender)
    {
        if (PostDamageDone != null) {
			PostDamageDone(obj, attacker, defender);
		}
    }
    public void OnEndedPostClearedScreen(Challenge obj, ChallengeOutcome outcome)
    {
        if (EndedPostClearedScreen != null) {
			EndedPostClearedScreen(obj, outcome);
		}
    }

	public void OnTargetSelectedForAbility(Challenge arg1, UpdatedCombatChallengeEntity arg2) {
		if (TargetSelectedForAbility != null) {
			TargetSelectedForAbility(arg1, arg2);
		}
	}

    public void OnAbilitySelected(Challenge arg1, AbilityContext arg2) 
    {
		if (AbilitySelected != null) {
			AbilitySelected(arg1, arg2);
		}
	}

    /// <summary>
    /// The context is recorded before AbilityExecuted fires, so listeners already find it in
    /// ExecutedAbilities.
    /// </summary>
    public void OnAbilityExecuted(Challenge arg, AbilityContext context) 
    {
        ExecutedAbilities.Add(context);
		if (AbilityExecuted != null) {
			AbilityExecuted(arg, context);
		}
	}
}
