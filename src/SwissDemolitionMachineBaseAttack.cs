/*
 * Runs the demolition machine's basic melee hit with one randomly picked weapon head.
 * ExecuteAbilityChain announces the weapon and, while a target defends, slows the attack clip
 * during a timed QTE. It then calls the challenge's DoBaseAttack with a multiplier chosen by the
 * weapon's name, and some weapons add poison or endurance loss. The chosen weapon is kept in
 * currentWeapon, so GetEnduranceDamage can check whether the weapon of the latest cast is still
 * intact.
 */
using System.Collections;
using UnityEngine;
using SolnoVik.V3.Gameplay.CombatChallenge.EntityImplementations;

public class SwissDemolitionMachineBaseAttack : MeleeAbility
{
    private SwissDemolitionMachineWeapon currentWeapon = null;
    /// <summary>
    /// A broken weapon hits for a quarter of its normal damage.
    /// </summary>
    private float brokenWeaponDamageMultiplier = 0.25f;


    public int targetEnduranceDamage = 2;

    protected override IEnumerator ExecuteAbilityChain(AbilityContext context)
    {
        UpdatedCombatChallengeEntity_SwissDemolitionMachine machine = context.NewCaster as UpdatedCombatChallengeEntity_SwissDemolitionMachine;
        // Reset on every cast, so a machine that picks no weapon falls back to the base endurance
        // damage.
        currentWeapon = null;

        if (machine != null)
        {
            SwissDemolitionMachineWeapon weapon = machine.GetRandomWeapon();
            UpdatedCombatChallengeEntity target = context.NewGetTarget(0);
            
            if (weapon != null)
            {
                ChallengeGUI.Instance.DisplayPlayerTurnPanel(weapon.name);
            }

            yield return new WaitForSeconds(0.2f);
            if (weapon != null)
            {
                string attackAnim = weapon.attackAnimation.AnimationName;
                currentWeapon = weapon;
                // A destroyed weapon scales every hit below by 0.25, so a broken Saw Arm deals
                // 0.25 × 1.1 = 0.275 of base damage.
                float damageMultiplier = weapon.Destroyed ? brokenWeaponDamageMultiplier : 1f;

                bool defending = target.IsDefending;
                bool isCriticalAttack = machine.EntityStats.RollCrit();
                bool HasCrystalBarrier = false;

                // A NateCrystalBarrierBuff on the target cancels the defence below, so no QTE is
                // offered. It also blocks the Pike Arm and Alligator Arm side effects.
                foreach (BaseBuff buff in target.GetBuffs())
                {
                    if (buff is NateCrystalBarrierBuff)
                    {
                        HasCrystalBarrier = true;
                    }
                }

                defending = HasCrystalBarrier ? false : defending;

                yield return new WaitForSeconds(1f);

                StartCoroutine(machine.PlayWeaponAttackAnimation(weapon));

                // While the target defends, the clip runs at 0.07 speed so the wind-up lasts
                // through the QTE. The speed goes back to 1 afterwards.
                machine.Animation[attackAnim].speed = defending ? 0.07f : 1f;
                float totalAnimationTime = machine.Animation[attackAnim].length;
                float preHitPercent = 0f;

                // The hit lands at 60% of the clip, so a 2 second clip gives 1.2 seconds before
                // the hit and 0.8 after.
                preHitPercent = 0.6f;

                float postHitPercent = 1.0f - preHitPercent;
                float preHitTime = totalAnimationTime * preHitPercent;
                float postHitTime = totalAnimationTime * postHitPercent;

                int speedDiff = machine.EntityStats.Speed - target.EntityStats.Speed;

                // Only a faster machine raises the QTE speed: the difference is clamped to 0..25
                // and mapped onto 1..5. An equal or slower machine therefore gets the lowest
                // value.
                speedDiff = Mathf.Clamp(speedDiff, 0, 25);
                float speed = LAHelpers.RemapClamped(speedDiff, 0, 25, 1, 5);

                // This checks the raw IsDefending flag, so a defending target with a crystal
                // barrier still plays the stun animation.
                if (target.IsDefending)
                {
                    target.PlayStunningAnimation();
                }

                // With no QTE, tapResult stays FAILED, and the flag passed to DoBaseAttack is
                // false.
                QTEResult tapResult = QTEResult.FAILED;

                if (defending)
                {

                    QTESkill circle = QTEHandler.Instance.CreateQTE(target, 0, "ComboAttack", (id, result) =>
                    {
                        tapResult = result;
                        // Any result other than PASSED costs the target endurance and also
                        // destroys the weapon that was used.
                        if (result != QTEResult.PASSED)
                        {
                            TakeEnduranceDamage(machine, target, baseStunTurns);
                            StartCoroutine(machine.DestroyWeapon(weapon));
                        }

                    }, 1, speed);

                    // The slowed wind-up runs for 1 - preHitTime seconds before normal speed
                    // resumes. The full preHitTime then passes before the hit.
                    yield return new WaitForSeconds(1f - preHitTime);

                    machine.Animation[attackAnim].speed = 1f;

                    yield return new WaitForSeconds(preHitTime);
                }
                else
                {
                    Debug.Log("is not defending");
                    yield return new WaitForSeconds(preHitTime);
                }

                Debug.Log("is defending : " + defending);

                Debug.Log("SWISS ATTACK : " + weapon.name);

                // Weapons are told apart by their exact name. A name not listed below falls to the
                // plain multiplier.
                if(weapon.name == "Pike Arm")
                {                    
                    yield return StartCoroutine(context.Challenge.DoBaseAttack(machine, target, tapResult != QTEResult.FAILED, isCriticalAttack, DamageType.NORMAL, (damageMultiplier * 0.5f)));

                    if (!HasCrystalBarrier)
                    {
                        BaseBuff.ApplyBuff<PoisonousAttackBuff>(context.NewGetTarget(0), context.NewCaster);
                    }
                    
                }

                else if (weapon.name == "Alligator Arm")
                {
                    yield return StartCoroutine(context.Challenge.DoBaseAttack(machine, target, tapResult != QTEResult.FAILED, isCriticalAttack, DamageType.NORMAL, (damageMultiplier * 0.5f)));

                    if (!HasCrystalBarrier)
                    {
                        // Alligator Arm removes targetEnduranceDamage endurance directly. If that
                        // empties the target's endurance, the target is stunned for 2 turns;
                        // otherwise the loss is shown in red.
                        context.NewGetTarget(0).LoseEndurancePoint(targetEnduranceDamage, true);
                        context.NewGetTarget(0).PlayDamageTakenAnimation(targetEnduranceDamage);

                        if (context.NewGetTarget(0).EntityStats.CurrentEndurance <= 0)
                        {
                            DamageTextHandler.Instance.DisplayText(target, LocalizationData.GetData("Stunned") + " (" + 2 + ")", Color.green, 1f);
                            target.UpdateStun(2, context.NewCaster, true, target.transform.position);
                            target.PlayIdleAnimation();
                        }
                        else
                        {
                            DamageTextHandler.Instance.DisplayText(target, "Endurance -" + targetEnduranceDamage, Color.red, 1f);
                        }
                    }

                }

                else if (weapon.name == "Saw Arm")
                {
                    yield return StartCoroutine(context.Challenge.DoBaseAttack(machine, target, tapResult != QTEResult.FAILED, isCriticalAttack, DamageType.NORMAL, (damageMultiplier * 1.1f)));
                }

                else if (weapon.name == "Drill Arm")
                {
                    yield return StartCoroutine(context.Challenge.DoBaseAttack(machine, target, tapResult != QTEResult.FAILED, isCriticalAttack, DamageType.MAGIC, (damageMultiplier * 0.5f)));
                }
                else if (weapon.name == "Claw Arm")
                {
                    yield return StartCoroutine(context.Challenge.DoBaseAttack(machine, target, tapResult != QTEResult.FAILED, isCriticalAttack, DamageType.NORMAL, (damageMultiplier * 0.8f)));
                }
                else if (weapon.name == "Double Claw Arm")
                {
                    yield return StartCoroutine(context.Challenge.DoBaseAttack(machine, target, tapResult != QTEResult.FAILED, isCriticalAttack, DamageType.NORMAL, (damageMultiplier * 1.2f)));
                }
                else
                {
                    yield return StartCoroutine(context.Challenge.DoBaseAttack(machine, target, tapResult != QTEResult.FAILED, isCriticalAttack, DamageType.NORMAL, (damageMultiplier)));
                }

                // Waits out the remaining 40% of the clip after the hit.
                yield return new WaitForSeconds(postHitTime);
            }
        }

        yield return null;
    }

    /// <summary>
    /// A destroyed weapon, or a cast that picked none, falls back to the base amount.
    /// </summary>
    protected override int GetEnduranceDamage(UpdatedCombatChallengeEntity caster, UpdatedCombatChallengeEntity target)
    {
        if (currentWeapon != null && !currentWeapon.Destroyed)
        {
            return 2; //Endurance damage for attack with working weapon  
        }

        return base.GetEnduranceDamage(caster, target);
    }
}
