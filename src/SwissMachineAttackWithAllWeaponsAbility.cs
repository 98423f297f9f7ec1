/*
 * Hits one target with every weapon head at once. Damage is the average of BaseDamage over all
 * heads, with destroyed heads counting at damagedWeaponMultiplier. The result is scaled by
 * damageMultiplier and turned back into a multiplier of BaseDamage for the challenge's
 * DoBaseAttack. A defending target gets the same slowed-clip QTE as the single-weapon attack, but
 * failing it only costs endurance.
 */
using System.Collections;
using UnityEngine;
using SolnoVik.V3.Gameplay.CombatChallenge.EntityImplementations;

public class SwissMachineAttackWithAllWeaponsAbility : MeleeAbility
{
    /// <summary>
    /// No default is set, so it is 0 unless assigned, which makes the final multiplier 0.
    /// </summary>
    public float damageMultiplier;
    public float damagedWeaponMultiplier = 0.25f;

    protected override IEnumerator ExecuteAbilityChain(AbilityContext context)
    {
        UpdatedCombatChallengeEntity_SwissDemolitionMachine machine = context.NewCaster as UpdatedCombatChallengeEntity_SwissDemolitionMachine;

        if (machine != null)
        {
            string attackAnim = machine.attackWithAllWeaponsAnimation.AnimationName;

            UpdatedCombatChallengeEntity target = context.NewGetTarget(0);

            bool defending = target.IsDefending;
            bool isCriticalAttack = machine.EntityStats.RollCrit();

            if (attackAnim != null)
            {
                if (machine.weaponHeads != null && machine.weaponHeads.Length > 0)
                {

                    StartCoroutine(machine.PlayAttackWithAllWeaponsAnimation());
                    float damage = 0;

                    foreach (SwissDemolitionMachineWeapon weapon in machine.weaponHeads)
                    {
                        // With BaseDamage 20 and three heads, one of them destroyed, the sum is 20
                        // + 5 + 20 = 45, which averages to 15.
                        damage += weapon.Destroyed ? machine.EntityStats.BaseDamage * damagedWeaponMultiplier : machine.EntityStats.BaseDamage;
                    }

                    damage /= machine.weaponHeads.Length;

                    // The clip slows to 0.05 while the target defends, so the wind-up spans the
                    // QTE.
                    machine.Animation[attackAnim].speed = defending ? 0.05f : 1f;
                    float totalAnimationTime = machine.Animation[attackAnim].length;
                    float preHitPercent = 0f;

                    preHitPercent = 0.6f;

                    float postHitPercent = 1.0f - preHitPercent;
                    float preHitTime = totalAnimationTime * preHitPercent;
                    float postHitTime = totalAnimationTime * postHitPercent;

                    int speedDiff = machine.EntityStats.Speed - target.EntityStats.Speed;

                    speedDiff = Mathf.Clamp(speedDiff, 0, 25);
                    float speed = LAHelpers.RemapClamped(speedDiff, 0, 25, 1, 5);

                    if (target.IsDefending)
                    {
                        target.PlayStunningAnimation();
                    }

                    QTEResult tapResult = QTEResult.FAILED;

                    // No crystal barrier check is made here, so a defending target always gets the
                    // QTE.
                    if (defending)
                    {

                        QTESkill circle = QTEHandler.Instance.CreateQTE(target, 0, "ComboAttack", (id, result) =>
                        {
                            tapResult = result;
                            if (result != QTEResult.PASSED)
                            {
                                // Unlike the single-weapon attack, a failed QTE here leaves every
                                // weapon head intact.
                                TakeEnduranceDamage(machine, target, baseStunTurns);
                            }

                        }, 1, speed);

                        yield return new WaitForSeconds(1f - preHitTime);

                        machine.Animation[attackAnim].speed = 1f;

                        yield return new WaitForSeconds(preHitTime);
                    }
                    else
                    {
                        yield return new WaitForSeconds(preHitTime);
                    }

                    damage *= damageMultiplier;

                   

                    // Dividing by BaseDamage undoes the scale. The 15 above with damageMultiplier
                    // 1 becomes 0.75, the mean of 1 per intact head and 0.25 per broken one.
                    float finaldamageMultiplier = (damage / machine.EntityStats.BaseDamage);

                    yield return StartCoroutine(context.Challenge.DoBaseAttack(machine, target, tapResult != QTEResult.FAILED, isCriticalAttack, DamageType.NORMAL, finaldamageMultiplier));

                    yield return new WaitForSeconds(postHitTime);
                }
            }
        }
    }

}
