/*
 * Resolves a barricade sentry turn against every entity from GetEntities(false, true). The caster
 * must have a BarricadeHandler in its children, and the challenge must be an
 * UpdatedCombatChallengeCh4, since the explicit cast throws otherwise. OFFENSIVE mode with a
 * sentry on either side removes health. DEFENSIVE mode with a sentry removes endurance. The
 * matching left and right sentry effects then play, and the cast waits for the longest one before
 * finishing.
 */
using System.Collections;
using UnityEngine;
public class SentryGunAbility : Ability
{
    protected override IEnumerator CastChain(AbilityContext context)
    {
        UpdatedCombatChallengeEntity caster = context.NewCaster;
        BarricadeHandler barricadeHandler = caster.gameObject.GetComponentInChildren<BarricadeHandler>();
        UpdatedCombatChallengeCh4 updatedCombatChallengeCh4 = (UpdatedCombatChallengeCh4)context.Challenge;
        foreach (var target in context.Challenge.GetEntities(false, true))
        {
            // Spreads the effect over the total rounds: 4 rounds gives 0.25, and zero or negative
            // rounds gives 0, which means no health damage.
            float ROUNDSMULTI = updatedCombatChallengeCh4.barricadeCombatTotalRounds > 0 ? 1f / updatedCombatChallengeCh4.barricadeCombatTotalRounds : 0;

            if (barricadeHandler.barricade.mode == Barricade.BarricadeMode.OFFENSIVE)
            {
                if (barricadeHandler.barricade.sentryLeft || barricadeHandler.barricade.sentryRight)
                {
                    // For example, 0.25 × MaxHealth 200 × a sentry multiplier of 0.4 gives 20,
                    // truncated to an int.
                    float tmpBarSub = ROUNDSMULTI * target.MaxHealth * barricadeHandler.barricade.getSentrySubtractionMultiplier();
                    int barSub = (int)tmpBarSub;
                    // A blow that would reach zero health is cut to Health − 1: Health 15 becomes
                    // 14. The clamp keeps it at least 1, so a target at Health 1 still takes 1.
                    if (barSub >= target.Health)
                    {
                        barSub = Mathf.Clamp(target.Health - 1, 1, int.MaxValue);
                    }
                    target.TakeDamage(barSub);
                    target.PlayDamageTakenAnimation(0);
                    InstancedMonoBehaviour<DamageTextHandler>.Instance.DisplayText(target, barSub.ToString(), Color.red, 1.25f);
                }
            }
            // The mode is checked separately from the offensive block, but each target follows
            // only the branch for the current mode.
            if (barricadeHandler.barricade.mode == Barricade.BarricadeMode.DEFENSIVE)
            {
                if (barricadeHandler.barricade.sentryLeft || barricadeHandler.barricade.sentryRight)
                {
                    float barricadeEnduranceSub = ROUNDSMULTI * target.EntityStats.Endurance * barricadeHandler.barricade.getSubtractionMultiplier();
                    float sentryEnduranceSub = ROUNDSMULTI * target.EntityStats.Endurance * barricadeHandler.barricade.getSentrySubtractionMultiplier();
                    float totalEnduranceSub = barricadeEnduranceSub + sentryEnduranceSub;
                    int barSub = (int)barricadeEnduranceSub;
                    int endSub = (int)(sentryEnduranceSub + (barricadeEnduranceSub - barSub));
                    if (endSub >= target.EntityStats.CurrentEndurance)
                    {
                        endSub = Mathf.Clamp(target.EntityStats.CurrentEndurance - 1, 1, int.MaxValue);
                    }
                    endSub = 0;
                    endSub += barricadeHandler.barricade.sentryLeft ? 2 : 0;
                    endSub += barricadeHandler.barricade.sentryRight ? 2 : 0;

                    // The endurance lost is CurrentEndurance − 1, but at least 1: endurance 6
                    // loses 5, and endurance 1 loses 1.
                    endSub = Mathf.Clamp(target.EntityStats.CurrentEndurance - 1, 1, int.MaxValue);
                    target.LoseEndurancePoint(endSub);
                    // Green text marks endurance loss, while red text above marks health damage.
                    InstancedMonoBehaviour<DamageTextHandler>.Instance.DisplayText(target, endSub.ToString(), Color.green, 1.25f);
                }
            }
        }
        // Holds the longest duration among the effects actually played; with none played it stays
        // 0 and the final wait is instant.
        float effectTime = 0f;
        if (barricadeHandler.barricade.sentryLeft)
        {
            if (barricadeHandler.barricade.mode == Barricade.BarricadeMode.OFFENSIVE)
            {
                // Unity's bool conversion skips a missing or destroyed effect reference.
                if (barricadeHandler.sentryEffectOffensiveLeft)
                {
                    barricadeHandler.sentryEffectOffensiveLeft.Play();
                    effectTime = Mathf.Max(effectTime, barricadeHandler.sentryEffectOffensiveLeft.duration);
                }
            }
            if (barricadeHandler.barricade.mode == Barricade.BarricadeMode.DEFENSIVE)
            {
                if (barricadeHandler.sentryEffectDefensiveLeft)
                {
                    barricadeHandler.sentryEffectDefensiveLeft.Play();
                    effectTime = Mathf.Max(effectTime, barricadeHandler.sentryEffectDefensiveLeft.duration);
                }
            }
        }
        if (barricadeHandler.barricade.sentryRight)
        {
            if (barricadeHandler.barricade.mode == Barricade.BarricadeMode.OFFENSIVE)
            {
                if (barricadeHandler.sentryEffectOffensiveRight)
                {
                    barricadeHandler.sentryEffectOffensiveRight.Play();
                    effectTime = Mathf.Max(effectTime, barricadeHandler.sentryEffectOffensiveRight.duration);
                }
            }
            if (barricadeHandler.barricade.mode == Barricade.BarricadeMode.DEFENSIVE)
            {
                if (barricadeHandler.sentryEffectDefensiveRight)
                {
                    barricadeHandler.sentryEffectDefensiveRight.Play();
                    effectTime = Mathf.Max(effectTime, barricadeHandler.sentryEffectDefensiveRight.duration);
                }
            }
        }
        yield return new WaitForSeconds(effectTime);
        Finish(context);
    }
}
