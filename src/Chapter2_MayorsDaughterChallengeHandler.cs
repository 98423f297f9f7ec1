/*
 * Drives the mayor's daughter's reactions during one assigned challenge. Start subscribes to
 * ChallengeObserver events, and each handler drops events that belong to other challenges. Each
 * reaction is deferred by 0.3 seconds through LAHelpers.ExecuteIn. Damage events pick one of four
 * reactions from the defender's team and whether it survived, each with about an even chance of a
 * random clip from the matching list. Turn changes switch the daughter between EXCITED and SCARED.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Chapter2_MayorsDaughterChallengeHandler : MonoBehaviour
{
	public Chapter2_MayorsDaughterHandler Daughter;
	public Challenge Challenge;
	public List<AudioSource>  PCAttacked;
	public List<AudioSource>  PCKilled;
	public List<AudioSource>  ECAttacked;
	public List<AudioSource>  ECKilled;

	void Start()
	{
		InstancedMonoBehaviour<ChallengeObserver>.Instance.Started += Instance_Started;
		InstancedMonoBehaviour<ChallengeObserver>.Instance.AbilityExecuted += Instance_AbilityExecuted;
		InstancedMonoBehaviour<ChallengeObserver>.Instance.NewTurn += Instance_NewTurn;
		InstancedMonoBehaviour<ChallengeObserver>.Instance.PostDamageDone += InstancePostDamageDone;
	}

	void InstancePostDamageDone (Challenge arg1, UpdatedCombatChallengeEntity attacker, UpdatedCombatChallengeEntity defender)
	{
		if(arg1 != Challenge)
			return;
		
		LAHelpers.ExecuteIn(0.3f, () => {
			PostDamageDoneDelayed(attacker, defender);
		});
	}

	void PostDamageDoneDelayed (UpdatedCombatChallengeEntity attacker, UpdatedCombatChallengeEntity defender)
	{
		// Enemy defender: if it survives, this counts as an ally attack and uses ECAttacked clips;
		// a kill calls OnEnemyKilled and uses ECKilled clips.
		if(!defender.OnPlayerTeam)
		{
			if(defender.IsAlive)
			{
				Daughter.OnAllyAttacking();

				if(UnityEngine.Random.value <= 0.5f)
					ExtRandom<AudioSource>.Choice(ECAttacked).Play();

				return;
			}
			
			Daughter.OnEnemyKilled();

			if(UnityEngine.Random.value <= 0.5f)
				ExtRandom<AudioSource>.Choice(ECKilled).Play();

			return;
		}
		
		// Player-team defender: a death uses PCKilled clips, otherwise the hit uses PCAttacked
		// clips.
		if(!defender.IsAlive)
		{
			Daughter.OnAllyKilled();

			if(UnityEngine.Random.value <= 0.5f)
				ExtRandom<AudioSource>.Choice(PCKilled).Play();

			return;
		}

		Daughter.OnAllyBeingHit();

		if(UnityEngine.Random.value <= 0.5f)
			ExtRandom<AudioSource>.Choice(PCAttacked).Play();
	}

	void Instance_NewTurn (Challenge challenge, bool isPlayerTurn)
	{
		if(challenge != Challenge)
			return;
		
		LAHelpers.ExecuteIn(0.3f, () => {
			DaughterNewTurn(isPlayerTurn);
		});
	}

	void DaughterNewTurn (bool isPlayerTurn)
	{
		if(isPlayerTurn)
			Daughter.SetMayorDaughterState(Chapter2_MayorsDaughterHandler.MayorDaughterState.EXCITED);
		else
			Daughter.SetMayorDaughterState(Chapter2_MayorsDaughterHandler.MayorDaughterState.SCARED);
	}

	void Instance_AbilityExecuted (Challenge arg1, AbilityContext arg2)
	{
		if(arg1 != Challenge)
			return;
	}

	void Instance_Started (Challenge challenge, bool preInit)
	{
		// Only the preInit start of this challenge shows the object; any other Started call,
		// including the non-preInit one, hides it.
		if(challenge == Challenge && preInit)
		{
			Debug.Log("STarted");

			gameObject.SetActive(true);

			LAHelpers.ExecuteIn(0.3f, () => {
				Daughter.SetMayorDaughterState(Chapter2_MayorsDaughterHandler.MayorDaughterState.EXCITED);
			});
		} else
		{
			gameObject.SetActive(false);
		}
	}
}
