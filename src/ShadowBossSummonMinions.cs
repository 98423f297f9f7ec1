/*
 * Summons one shadow minion onto a free summoning spot taken from the caster's
 * ShadowBossSpawnPoints. The cast first prunes dead or destroyed minions from SummonedMinions. It
 * then collects the spots that no remaining minion's SummonedAt refers to, and picks one with
 * ExtRandom. The new minion is registered both with the spawn points and with the challenge. The
 * AI casts only while fewer minions are recorded than there are spots.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using SolnoVik.V3.Gameplay.CombatChallenge.EntityImplementations;

public class ShadowBossSummonMinions : Ability
{
    public UpdatedCombatChallengeEntity_SummonedShadowMinion ShadowMinionPrefab;

    /// <summary>
    /// Counts SummonedMinions as stored; dead entries are pruned only inside CastChain.
    /// </summary>
    public override bool CanAICast(UpdatedCombatChallengeEntity caster)
    {
        ShadowBossSpawnPoints bossPoints = caster.GetComponent<ShadowBossSpawnPoints>();
        Debug.Log(bossPoints.SummonedMinions.Count < bossPoints.SummoningSpots.Count);
        return bossPoints.SummonedMinions.Count < bossPoints.SummoningSpots.Count;
    }
    protected override IEnumerator CastChain(AbilityContext context)
    {
        Debug.Log("Boss summoning minion");
        context.NewCaster.PlayAnimation("Summon Minions", false, 0.1f, false, false, PlayMode.StopSameLayer, QueueMode.CompleteOthers);
        context.NewCaster.PlayIdleAnimation(true, true, 0.3f);
        ShadowBossSpawnPoints shadowBossMinion = (ShadowBossSpawnPoints)context.NewCaster.GetComponent(typeof(ShadowBossSpawnPoints));
        if (shadowBossMinion)
        {
            // Iterates backwards so RemoveAt never shifts an entry that has not been visited yet.
            for (int i = shadowBossMinion.SummonedMinions.Count - 1; i >= 0; i--)
            {
                // Unity's == null also catches minions whose objects were destroyed.
                if (shadowBossMinion.SummonedMinions[i] == null || !shadowBossMinion.SummonedMinions[i].IsAlive)
                {
                    if (shadowBossMinion.SummonedMinions[i] != null)
                    {
                        // A minion that still exists but is dead is hidden before its entry is
                        // dropped.
                        shadowBossMinion.SummonedMinions[i].gameObject.SetActive(false);
                    }
                    shadowBossMinion.SummonedMinions.RemoveAt(i);
                }
            }
            List<Transform> validSpots = new List<Transform>();
            foreach (Transform spot in shadowBossMinion.SummoningSpots)
            {
                // Compares SummonedAt against each spot by reference, so a spot is taken only by a
                // minion recorded at that exact Transform.
                var shadowMinion = shadowBossMinion.SummonedMinions.Find(x => { return x.SummonedAt == spot; });
                if (shadowMinion == null)
                {
                    Debug.Log(spot.name + " is open");
                    validSpots.Add(spot);
                }
                else
                {
                    Debug.Log(spot.name + " taken by " + shadowMinion.name);
                }
            }
            Transform choice = ExtRandom<Transform>.Choice(validSpots);
            // With no spot chosen, nothing spawns, but the 1 s wait and Finish still run.
            if (choice != null)
            {
                UpdatedCombatChallengeEntity_SummonedShadowMinion m = (UpdatedCombatChallengeEntity_SummonedShadowMinion)Instantiate(ShadowMinionPrefab, choice.transform.position, choice.transform.rotation);
                m.ActionsLeft = 0;
                // SummonedAt is set before the minion is added, so later Find calls see this spot
                // as taken.
                m.SummonedAt = choice;
                shadowBossMinion.SummonedMinions.Add(m);
                context.Challenge.AddEntity(m);
            }
        }

        yield return new WaitForSeconds(1f);
        Finish(context);
        yield return null;
    }
}
