/*
 * Sends the caster charging through the player side. It aims at the average position of the
 * entities from GetEntities(true) and overshoots 10 units past it. One second into the run it
 * damages every entity from GetEntities(true, true). It then reappears 20 units behind its start
 * and runs back, and players still alive turn to face it before Finish.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using SolnoVik.V3.Gameplay.CombatChallenge.EntityImplementations;

public class SwissDemolitionMachineRunOverAbility : Ability
{
    public float damageMultiplier = 0.5f;

    protected override IEnumerator CastChain(AbilityContext context)
    {
        UpdatedCombatChallengeEntity caster = context.NewCaster;

        context.OriginPoint = caster.transform.position;

        GameObject jumpToPoint = new GameObject();
        Debug.Log(context.OriginPoint);


        System.Collections.Generic.List<UpdatedCombatChallengeEntity> playerTeam = context.Challenge.GetEntities(true).ToList();
        Debug.Log(playerTeam.Count);

        Vector3 behindPlayersPoint = Vector3.zero;
        foreach (UpdatedCombatChallengeEntity player in playerTeam)
        {
            behindPlayersPoint += player.transform.position;
        }
        // Averaging the player positions gives the centre of their group. The charge target is
        // then pushed 10 units further along the line from the caster.
        behindPlayersPoint /= playerTeam.Count;

        Vector3 direction = (behindPlayersPoint - context.OriginPoint).normalized;

        behindPlayersPoint += direction * 10f;

        caster.LookAtPoint(behindPlayersPoint);
        // The run is not awaited, so damage comes after a fixed one second whether or not the
        // caster has arrived.
        StartCoroutine(caster.RunTo(behindPlayersPoint, 10f));

        yield return new WaitForSeconds(1f);

        if (caster is UpdatedCombatChallengeEntity_SwissDemolitionMachine)
        {
            UpdatedCombatChallengeEntity_SwissDemolitionMachine machine = caster as UpdatedCombatChallengeEntity_SwissDemolitionMachine;
            StartCoroutine(machine.PlayRunOverAnimation());
            machine.PlayIdleAnimation();
        }

        // Damage is truncated to an int, so BaseDamage 15 with the default 0.5 multiplier deals 7.
        int damage = (int)(caster.EntityStats.BaseDamage * damageMultiplier);

        System.Collections.Generic.List<UpdatedCombatChallengeEntity> targets = context.Challenge.GetEntities(true, true).ToList();

        foreach (UpdatedCombatChallengeEntity player in targets)
        {
            player.TakeDamage(damage);
            player.PlayStunningAnimation();
            DamageTextHandler.Instance.DisplayText(player, damage.ToString(), Color.yellow, 1f);
            player.PlayDamageTakenAnimation(damage);
        }

        yield return new WaitForSeconds(1.8f);

        // direction has unit length, so the caster reappears 20 units from its origin and the
        // run-back speed clamps to 15.
        Vector3 jumpBackPoint = context.OriginPoint - (direction * 20f);
        caster.transform.position = jumpBackPoint;
        float distance = Vector3.Distance(jumpBackPoint, context.OriginPoint);
        float speed = Mathf.Clamp(distance, 10, 15);
        yield return StartCoroutine(caster.RunTo(context.OriginPoint, speed));

        foreach (UpdatedCombatChallengeEntity player in playerTeam)
        {
            if (player.IsAlive)
            {
                player.LookAtPoint(context.OriginPoint);
            }
        }


        yield return null;

        Finish(context);
    }

    IEnumerator MoveForward(float distance, UpdatedCombatChallengeEntity machine)
    {
        // Moves along local z by 0.1 units per frame until the distance is spent, so 1 unit takes
        // about ten frames.
        float distancePerLoop = 0.1f;

        while (distance > 0)
        {
            machine.transform.Translate(new Vector3(0, 0, distancePerLoop));
            distance -= distancePerLoop;
            yield return new WaitForEndOfFrame();
        }

        yield break;
    }

}
