/*
 * Inspector-filled lists of summoned shadow minion entities and of the transforms used as
 * summoning spots.
 */
using System.Collections.Generic;
using UnityEngine;
using SolnoVik.V3.Gameplay.CombatChallenge.EntityImplementations;

public class ShadowBossSpawnPoints : MonoBehaviour
{
	public List<UpdatedCombatChallengeEntity_SummonedShadowMinion> SummonedMinions;

	public List<Transform> SummoningSpots;
}
