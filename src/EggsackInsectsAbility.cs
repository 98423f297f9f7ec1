/*
 * Lets an eggsack hatch one insect at a free summoning spot. It first prunes null or dead entries
 * from the spawn-point component's SummonedInsects list. It then collects the spots that no
 * remaining insect claims through SummonedAt. A random open spot is used if a chance roll passes
 * or if every spot is open. The cast then plays the eggsack's effect, sound and hatch animation,
 * instantiates a random insect prefab there and faces it toward the first player entity or the
 * combat center. The insect is registered in the list and with the challenge. Without the
 * component, or without a spawn, the cast just waits one second and finishes.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using SolnoVik.V3.Gameplay.CombatChallenge.EntityImplementations;

public class EggsackInsectsAbility : Ability
{
    public List<UpdatedCombatChallengeEntity_SummonedInsects> InsectsTypesPrefab;
    [Range(0, 1)]
    public float chanceToSpawn = 0.5f;
    
    public override bool CanAICast(UpdatedCombatChallengeEntity caster)
    {
        return true;
    }

    protected override IEnumerator CastChain(AbilityContext context)
    {
        Debug.Log("Eggsack");
        UpdatedCombatChallengeEntity_Eggsack egg = (UpdatedCombatChallengeEntity_Eggsack)context.NewCaster;
        EggsackSpawnPoints insect = context.NewCaster.GetComponent<EggsackSpawnPoints>();
        if (insect)
        {
            // Iterates backward so RemoveAt does not shift entries still to be checked; dead
            // insects are deactivated and destroyed before their entry is dropped.
            for (int i = insect.SummonedInsects.Count - 1; i >= 0; i--)
            {
                if (insect.SummonedInsects[i] == null || !insect.SummonedInsects[i].IsAlive)
                {
                    if (insect.SummonedInsects[i] != null)
                    {
                        insect.SummonedInsects[i].gameObject.SetActive(false);
                        Destroy(insect.SummonedInsects[i].gameObject);
                    }
                    insect.SummonedInsects.RemoveAt(i);
                }
            }
            List<Transform> validSpots = new List<Transform>();
            foreach (Transform spot in insect.SummoningSpots)
            {
                Transform spot1 = spot;
                // spot1 is a per-iteration copy captured by the lambda; a spot counts as taken
                // only while an insect in the pruned list records it as SummonedAt.
                UpdatedCombatChallengeEntity_SummonedInsects bug = insect.SummonedInsects.Find(x => x.SummonedAt == spot1);
                if (bug == null)
                {
                    Debug.Log(spot.name + " is open");
                    validSpots.Add(spot);
                }
                else
                {
                    Debug.Log(spot.name + " taken by " + bug.name);
                }
            }
            Transform choice = ExtRandom<Transform>.Choice(validSpots);
            // When every spot is open the roll is bypassed, so an eggsack with no living insects
            // hatches whenever a spot is chosen; the null check on choice skips spawning when none
            // was picked.
            bool canSpawn = ExtRandom<float>.Chance(chanceToSpawn) || validSpots.Count == insect.SummoningSpots.Count;
            if (choice != null && canSpawn)
            {
                yield return StartCoroutine(egg.SpawnInsectSpellCastEffect(this));
                TryPlaySoundEffect(0);
                egg.PlayAnimation("Hatch Bug", false, 0.1f, false, false, PlayMode.StopSameLayer, QueueMode.PlayNow);
                yield return new WaitForSeconds(egg.Animation["Hatch Bug"].length);
                egg.PlayIdleAnimation(true, true, 0.3f);
                yield return new WaitForSeconds(0.5f);
                egg.newInsect();
                UpdatedCombatChallengeEntity_SummonedInsects m = (UpdatedCombatChallengeEntity_SummonedInsects)Instantiate(InsectsTypesPrefab[Random.Range(0, InsectsTypesPrefab.Count)], choice.transform.position, choice.transform.rotation);
                // The new insect starts with no actions left and remembers its spot, so later
                // casts treat that spot as occupied.
                m.ActionsLeft = 0;
                m.SummonedAt = choice;
                IEnumerable<UpdatedCombatChallengeEntity> players = context.Challenge.GetEntities(true, true);
                if (players != null && players.ToList().Count > 0)
                {
                    m.LookAtPoint(players.ToList()[0].transform.position);
                }
                else
                {
                    m.LookAtPoint(context.Challenge.CombatCenterPosition);
                }
                insect.SummonedInsects.Add(m);
                context.Challenge.AddEntity(m);
            }
        }
        yield return new WaitForSeconds(1f);
        Finish(context);
        yield return null;
    }
}
