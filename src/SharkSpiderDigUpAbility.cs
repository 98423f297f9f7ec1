/*
 * Brings a buried shark spider back up. The AI casts only when the caster is a shark spider in the
 * BURIED state. The cast switches the spider to NORMAL, plays "Burrow up to idle" with three
 * sounds 0.3 s apart and waits out the rest of that clip. It then sets NORMAL again and plays
 * "idle".
 */
using System.Collections;
using UnityEngine;
using SolnoVik.V3.Gameplay.CombatChallenge.EntityImplementations;

public class SharkSpiderDigUpAbility : Ability
{
    public GameObject UnBorrowParticles;

    public override bool CanAICast(UpdatedCombatChallengeEntity caster)
    {
        // The type check runs first, so any other entity returns false without a failed cast.
        if (caster is UpdatedCombatChallengeEntity_SharkSpider && (caster as UpdatedCombatChallengeEntity_SharkSpider).State == SharkSpiderState.BURIED)
        {
            return true;
        }
        return false;
    }
    protected override IEnumerator CastChain(AbilityContext context)
    {
        UpdatedCombatChallengeEntity caster = context.NewCaster;
        // The explicit cast throws for a caster that is not a shark spider.
        UpdatedCombatChallengeEntity_SharkSpider sharkSpiderEntity = (UpdatedCombatChallengeEntity_SharkSpider)caster;
        if (sharkSpiderEntity)
        {
            // The state is already NORMAL while the emerge clip plays, so anything reading State
            // during those waits sees NORMAL.
            sharkSpiderEntity.SwitchState(SharkSpiderState.NORMAL);
            caster.PlayAnimation("Burrow up to idle", false, 0, false, false, PlayMode.StopSameLayer, QueueMode.CompleteOthers);

            Debug.Log("Shark Spider Burrow up to idle");

            yield return new WaitForSeconds(.3f);
            TryPlaySoundEffect();
            yield return new WaitForSeconds(.3f);
            TryPlaySoundEffect();
            yield return new WaitForSeconds(.3f);
            TryPlaySoundEffect();

            // After the 0.9 s of sound steps, a 1.8 s clip waits another 1.3 s, about 2.2 s before
            // idle.
            yield return new WaitForSeconds(caster.Animation["Burrow up to idle"].length - 0.5f);
            DefaultCombatAI sharkSpiderSkills = sharkSpiderEntity.GetComponent<DefaultCombatAI>();
            sharkSpiderEntity.SwitchState(SharkSpiderState.NORMAL);
            // Restarts "idle" explicitly once the emerge clip is nearly over, then waits 0.2 s
            // before Finish.
            caster.PlayAnimation("idle", false, 0, false, false, PlayMode.StopSameLayer, QueueMode.CompleteOthers);
            yield return new WaitForSeconds(.2f);
        }

        Finish(context);
        yield return null;
    }
}
