/*
 * Holds two Inspector-set lists, summoned insect entities and summoning spots, with no behaviour.
 */
using UnityEngine;
using System.Collections.Generic;
using SolnoVik.V3.Gameplay.CombatChallenge.EntityImplementations;

public class EggsackSpawnPoints : MonoBehaviour {
    public List<UpdatedCombatChallengeEntity_SummonedInsects> SummonedInsects;
    public List<Transform> SummoningSpots;
}
