/*
 * Buries a shark spider. It plays the Burrow clip with three sounds 0.3 s apart and spawns dirt
 * particles, using the big prefab when the entity's Name contains "Big". It then waits out the
 * rest of the clip, applies SharkSpiderBuff to itself and starts "Burrow Cycle".
 */
using System.Collections;
using UnityEngine;
using SolnoVik.V3.Gameplay.CombatChallenge.EntityImplementations;

public class SharkSpiderBurrowAbility : Ability
{
    public GameObject BurrowParticlesBigSpider, BurrowParticlesSmallSpider;

    protected override IEnumerator CastChain(AbilityContext context)
    {
        UpdatedCombatChallengeEntity caster = context.NewCaster;
        // The explicit cast throws for any other entity type, so the if below only guards a null
        // or destroyed reference.
        UpdatedCombatChallengeEntity_SharkSpider sharkSpiderEntity = (UpdatedCombatChallengeEntity_SharkSpider)caster;
        if (sharkSpiderEntity)
        {
            caster.PlayAnimation("Burrow", false, 0, false, false, PlayMode.StopSameLayer, QueueMode.CompleteOthers);

            // For example, a Name of "Big Shark Spider" selects the big-spider particles.
            GameObject BurrowParticles = sharkSpiderEntity.Name.Contains("Big") ? BurrowParticlesBigSpider : BurrowParticlesSmallSpider;

            yield return new WaitForSeconds(.3f);
            TryPlaySoundEffect();
            yield return new WaitForSeconds(.3f);
            TryPlaySoundEffect();

            // A missing prefab skips the particles; spawned particles are destroyed after 3 s.
            if (BurrowParticles != null)
            {
                GameObject dirtBurrow = (GameObject)Instantiate(BurrowParticles, caster.transform.position, Quaternion.identity);
                Destroy(dirtBurrow, 3);
            }

            yield return new WaitForSeconds(.3f);
            TryPlaySoundEffect();
            
            // 0.9 s has already passed, so for a 2 s clip this waits 1.5 s, about 2.4 s in total.
            yield return new WaitForSeconds(caster.Animation["Burrow"].length - 0.5f);
            DefaultCombatAI sharkSpiderSkills = sharkSpiderEntity.GetComponent<DefaultCombatAI>();

            // The buff goes on only after the burrow clip has nearly finished, just before the
            // cycle clip starts.
            SharkSpiderBuff c = BaseBuff.ApplyBuff<SharkSpiderBuff>(caster, caster);
            caster.PlayAnimation("Burrow Cycle", false, 0, false, false, PlayMode.StopSameLayer, QueueMode.CompleteOthers);

            yield return new WaitForSeconds(.2f);
        }

        Finish(context);
        yield return null;
    }
}
