/*
 * Heals one target with a fixed base amount of 70, which goes through the challenge's HandleHeal.
 * The AI side ranks the caster's living allies by HealthInPercent, lowest first. It casts only
 * when that lowest ally is under 80%, and then targets that ally.
 */
using System.Collections;
using UnityEngine;

public class OrcShamanHealAbility : Ability
{
    public GameObject HealParticles;

    protected override IEnumerator CastChain(AbilityContext context)
    {
        UpdatedCombatChallengeEntity caster = context.NewCaster;
        UpdatedCombatChallengeEntity target = context.NewGetTarget(0);
        // The caster turns and shows casting particles 0.2 s before the heal particles appear at
        // the target.
        caster.LookAtPointSmooth(target.transform.position);
        caster.DisplayCastingParticles();
        yield return new WaitForSeconds(0.2f);
        GameObject particles = (GameObject)Instantiate(HealParticles, target.transform.position, Quaternion.identity);
        InstancedMonoBehaviour<SoundManager>.Instance.GetManager("SPELL").PlayClip("tlob_Heal");
        // The particle object removes itself after 5 s, independent of how long this coroutine
        // runs.
        Destroy(particles, 5);

        caster.PlayAnimation("SpellCure", false, 0.1f, false, false, PlayMode.StopSameLayer, QueueMode.CompleteOthers);
        // Queues idle to follow the cure clip, so the caster does not stay frozen on its last
        // frame.
        caster.PlayIdleAnimation(true, true);
        yield return new WaitForSeconds(0.5f);

        int baseHeal = 70;
        // 70 is only the base value; HandleHeal works out the actual amount.
        context.Challenge.HandleHeal(caster, target, baseHeal);

        yield return new WaitForSeconds(1.5f);
        Finish(context);
        yield return null;
    }

    public override bool CanAICast(UpdatedCombatChallengeEntity caster)
    {
        var allies = caster.Challenge.GetAliveAllies(caster);
        if (allies.Count > 0)
        {
            allies.Sort((a, b) => a.HealthInPercent.CompareTo(b.HealthInPercent));
            // For allies at 0.9 and 0.75, the sort puts 0.75 first, so this returns true. An empty
            // ally list returns false.
            if (allies[0].HealthInPercent < 0.8f)
            {
                return true;
            }
        }
        return false;
    }

    public override bool AddAITargets(AbilityContext context)
    {
        var allies = context.Challenge.GetAliveAllies(context.NewCaster);
        if (allies.Count > 0)
        {
            // Unlike CanAICast, this applies no 0.8 threshold; it targets the weakest living ally
            // whenever the list is not empty.
            allies.Sort((a, b) => a.HealthInPercent.CompareTo(b.HealthInPercent));
            context.AddNewTarget(allies[0]);
            return true;
        }
        return false;
    }
}
