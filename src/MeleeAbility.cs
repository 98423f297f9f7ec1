/*
 * Base for melee abilities, built as a fixed cast sequence. It records the caster's position as
 * the origin, shows the tutorial once for player-team casters, and approaches the target, through
 * its protector when protection applies. It then runs the subclass's execute step, returns to the
 * origin and finishes. Subclasses override the approach, execute and return steps and share
 * helpers for endurance loss and counter-disarm. The protect buff taken during a protected
 * approach is kept in a field so the return step can revert it.
 */
using System.Collections;
using UnityEngine;

public abstract class MeleeAbility : AbilityWithLevels
{
    /// <summary>
    /// When true and the first target is protected, the cast detours through the protector instead
    /// of approaching directly.
    /// </summary>
    public bool CanBeProtected;
    /// <summary>
    /// Set during the protected approach and cleared after it is reverted on return. It belongs to
    /// the ability instance, not to the context.
    /// </summary>
    protected ProtectBuff protectBuff;
    /// <summary>
    /// Stun length subclasses pass when a defending target costs the caster endurance.
    /// </summary>
    protected int baseStunTurns = 3;
    public override AbilityLevel[] Levels
    {
        get { return null; }
    }
    public override string QTE_ID
    {
        get { return GameConsts.TutorialQTEId.ComboAttack.ToString(); }
    }
    protected override IEnumerator CastChain(AbilityContext context)
    {
        // Recorded first because the movement steps measure from, or return to, this point.
        context.OriginPoint = context.NewCaster.transform.position;

        if (!InstancedMonoBehaviour<QTEHandler>.Instance.HasTutorialBeenShown(QTE_ID) && context.NewCaster.OnPlayerTeam)
        {
            InstancedMonoBehaviour<QTEHandler>.Instance.CreateQTETutorial(null, 0, QTE_ID, null, 0, 2f);
            while (InstancedMonoBehaviour<QTEHandler>.Instance.TutorialWindow.hasBeenClosed == false)
            {
                yield return new WaitForSeconds(Time.deltaTime);
            }
            yield return new WaitForSeconds(1f);
        }

        if (CanBeProtected && context.NewGetTarget(0).IsProtected)
        {
            yield return StartCoroutine(MoveToProtectedTargetChain(context));
        }
        else
        {
            yield return StartCoroutine(MoveToTargetChain(context));
        }

        yield return StartCoroutine(ExecuteAbilityChain(context));

        yield return StartCoroutine(MoveToOriginalChain(context));

        Finish(context);
    }

    protected virtual IEnumerator MoveToProtectedTargetChain(AbilityContext context)
    {
        UpdatedCombatChallengeEntity caster = context.NewCaster;

        UpdatedCombatChallengeEntity target = context.NewGetTarget(0);

        foreach (var baseBuff in caster.GetBuffs())
        {
            baseBuff.OwnerMovingToAttack();
        }

        var dir = target.transform.position - context.OriginPoint;
        var dist = dir.magnitude;
        var point = context.OriginPoint + dir.normalized * (dist - 1);
        caster.MovingToAttack();

        var protection = context.NewGetTarget(0).GetProtection();
        // The protector's starting position is stored in context data before it moves.
        context.Data.Add("Vector3_ProtectorOriginal", protection.AppliedBy.transform.position);

        // From here on NewGetTarget(0) returns the protector, so later steps that read target 0
        // act on it rather than the original target.
        context.ReplaceTarget(0, protection.AppliedBy);
        yield return StartCoroutine(protection.ExecuteProtect(context.OriginPoint));

        protectBuff = protection;

        dir = target.transform.position - context.OriginPoint;
        dist = dir.magnitude;
        point = context.OriginPoint + dir.normalized * (dist - 1);
        yield return StartCoroutine(caster.RunTo(context.NewGetTarget(0).transform, 3f, 1f, true, "MoveToAttack"));
    }

    protected virtual IEnumerator MoveToTargetChain(AbilityContext context)
    {
        UpdatedCombatChallengeEntity caster = context.NewCaster;
        UpdatedCombatChallengeEntity target = context.NewGetTarget(0);
        caster.MovingToAttack();

        var targetTransform = target.transform;

        // Approach offset of 3 passed to RunTo. A crystal barrier effect on the target raises it
        // to 5, and the Demolition Boss lowers it by 1, so a boss facing a barrier uses 4.
        float offset = 3f;
        if (target.GetBuff<NateCrystalBarrierBuff>() != null)
        {
            var buff = target.GetBuff<NateCrystalBarrierBuff>();
            if (buff.barrierEffect != null)
            {
                targetTransform = buff.barrierEffect.transform;
                offset = offset + 2f;
            }
        }

        if (caster.Name == "Demolition Boss")
        {
            offset -= 1f;
        }
        // Cleave spells go to the combat centre instead when more than one enemy is alive, except
        // in levels whose name contains Ch4_AdvMode_day.
        if (context.SpellId.Contains("CLEAVE") && context.Challenge.GetAliveEnemies(caster).Count > 1 && !Application.loadedLevelName.Contains("Ch4_AdvMode_day"))
        {
            yield return StartCoroutine(caster.RunTo(context.Challenge.CombatCenterPosition, offset, 0f, true, "MoveToAttack"));
        }
        else
        {
            yield return StartCoroutine(caster.RunTo(targetTransform, offset, 1f, true, "MoveToAttack"));
        }
    }

    protected virtual IEnumerator MoveToOriginalChain(AbilityContext context)
    {
        // The protection is reverted before the caster's own return. Clearing the field keeps a
        // later cast from reverting it twice.
        if (protectBuff != null)
        {
            yield return StartCoroutine(protectBuff.Revert(context));
            protectBuff = null;
        }

        UpdatedCombatChallengeEntity caster = context.NewCaster;
        yield return StartCoroutine(caster.JumpToPoint(context.OriginPoint, 6f, 0f, true, "ReturnFromAttack"));

        caster.ReturnedFromAttack();
    }

    protected virtual IEnumerator ExecuteAbilityChain(AbilityContext context)
    {
        // The default execute step does nothing for one frame; subclasses supply the hit.
        yield return null;
    }

    protected virtual int GetEnduranceDamage(UpdatedCombatChallengeEntity caster, UpdatedCombatChallengeEntity target)
    {
        // Endurance lost starts at 1. Nate with a crystal shield sets 3 and with a normal shield
        // 2. A caster at or below half health and a shadow caster each add 1. A Riot Guard target
        // then overwrites the result with 2, 3 or 4. Example: a caster at 40% health striking a
        // crystal-shielded Nate loses 3 + 1 = 4, but only 2 against a plain Riot Guard.
        var enduranceLost = 1;
        if (target.Name == "Nate")
        {
            // A target named Nate must be the Nate entity type, or this cast throws.
            var nate = ((UpdatedCombatChallengeEntity_Nate)target);
            if (nate.WeaponState == NateWeaponState.CRYSTAL_SHIELD)
            {
                enduranceLost = 3;
            }
            else if (nate.WeaponState == NateWeaponState.NORMAL_SHIELD)
            {
                enduranceLost = 2;
            }
        }

        // Unity's implicit bool check skips the caster bonuses when the caster is null or
        // destroyed.
        if (caster)
        {
            if (caster.HealthInPercent <= .5f)
            {
                enduranceLost += 1;
            }

            if (caster.NameLocalizationId == "MonsterName_ShadowBoss2" || caster.NameLocalizationId == "MonsterName_ShadowMinion" || caster.NameLocalizationId == "MonsterName_ShadowBoss")
            {
                enduranceLost += 1;
            }
        }

        if (target.Name.Contains("Riot Guard"))
        {
            // The "2" check runs before the "3" check, so an id containing both gives 3.
            if (!target.NameLocalizationId.Contains("2") && !target.NameLocalizationId.Contains("3"))
            {
                enduranceLost = 2;
            }
            else if (target.NameLocalizationId.Contains("2"))
            {
                enduranceLost = 3;
            }
            else if ((target.NameLocalizationId.Contains("3")))
            {
                enduranceLost = 4;
            }
        }

        return enduranceLost;
    }

    /// <summary>
    /// The caster, not the target, loses endurance here. At zero or below it is stunned for
    /// stunTurns, with the target passed to UpdateStun; otherwise the loss is shown as text.
    /// </summary>
    protected virtual void TakeEnduranceDamage(UpdatedCombatChallengeEntity caster, UpdatedCombatChallengeEntity target, int stunTurns = 3, bool playCasterStunAnimation = true)
    {
        if (playCasterStunAnimation)
        {
            caster.PlayBeingStunnedAnimation();
        }

        var enduranceLost = GetEnduranceDamage(caster, target);


        caster.LoseEndurancePoint(enduranceLost);

        if (caster.EntityStats.CurrentEndurance <= 0)
        {
            InstancedMonoBehaviour<DamageTextHandler>.Instance.DisplayText(caster, LocalizationData.GetData("Stunned") + " (" + stunTurns + ")", Color.green);
            caster.UpdateStun(stunTurns, target);
        }
        else
        {
            InstancedMonoBehaviour<DamageTextHandler>.Instance.DisplayText(caster, "Endurance -" + enduranceLost, Color.green);
        }
    }
    /// <summary>
    /// Same flow as the other overload, with the caller choosing the text colour; the scale applies
    /// only to the stunned text.
    /// </summary>
    protected virtual void TakeEnduranceDamage(UpdatedCombatChallengeEntity caster, UpdatedCombatChallengeEntity target, int stunTurns, Color textColor, float textScale, bool playCasterStunAnimation = true)
    {
        if (playCasterStunAnimation)
        {
            caster.PlayBeingStunnedAnimation();
        }

        var enduranceLost = GetEnduranceDamage(caster, target);

        caster.LoseEndurancePoint(enduranceLost);

        if (caster.EntityStats.CurrentEndurance <= 0)
        {
            InstancedMonoBehaviour<DamageTextHandler>.Instance.DisplayText(caster, LocalizationData.GetData("Stunned") + " (" + stunTurns + ")", textColor, textScale);
            caster.UpdateStun(stunTurns, target);
        }
        else
        {
            InstancedMonoBehaviour<DamageTextHandler>.Instance.DisplayText(caster, "Endurance -" + enduranceLost, textColor);
        }
    }

    protected static bool CheckAISuccessDefendRoll()
    {
        return ExtRandom<bool>.Chance(1);
    }

    protected virtual IEnumerator CheckAndHandleCounterDisarm(AbilityContext context)
    {
        var target = context.NewGetTarget(0);
        var caster = context.NewCaster;

        // Runs only for a target that can counter-disarm and implements IDisarmAbility.
        var willDisarm = target.CanCounterDisarm;
        if (willDisarm)
        {
            IDisarmAbility disarmObj = target as IDisarmAbility;
            if (disarmObj != null)
            {
                if (!InstancedMonoBehaviour<QTEHandler>.Instance.HasTutorialBeenShown(GameConsts.TutorialQTEId.CounterDisarm.ToString()))
                {
                    InstancedMonoBehaviour<QTEHandler>.Instance.CreateQTETutorial(target, 0, GameConsts.TutorialQTEId.CounterDisarm.ToString(), null, 0, 2f);
                    while (InstancedMonoBehaviour<QTEHandler>.Instance.TutorialWindow.hasBeenClosed == false)
                    {
                        yield return new WaitForSeconds(Time.deltaTime);
                    }
                }

                // The difference favours a faster caster. It is clamped to 0–25 and handed with
                // the 1–5 range to RemapClamped, giving the prompt's last argument.
                var speedDiff = caster.EntityStats.Speed - target.EntityStats.Speed;
                speedDiff = Mathf.Clamp(speedDiff, 0, 25);
                var speed = LAHelpers.RemapClamped(speedDiff, 0f, 25f, 1f, 5f);

                var qte = InstancedMonoBehaviour<QTEHandler>.Instance.CreateQTE(target, 0, GameConsts.TutorialQTEId.CounterDisarm.ToString(), null, 0, speed);

                // The result is read once the prompt has run.
                while (qte.IsRunning)
                {
                    yield return new WaitForEndOfFrame();
                }
                if (qte.Result != QTEResult.FAILED)
                {
                    yield return StartCoroutine(disarmObj.PlayDisarmAnimation());

                    // The target must hold a CounterDisarmBuff. Its turns, damage reduction and
                    // endurance damage configure the DisarmBuff placed on the caster.
                    var counterBuff = target.GetBuff<CounterDisarmBuff>();

                    var buff = BaseBuff.ApplyBuff<DisarmBuff>(caster, target);
                    buff.ApplyDisarm(counterBuff.turnsCount, counterBuff.reduceDamagePercentage, counterBuff.enduranceDamage);
                    switch (qte.Result)
                    {
                        case QTEResult.MIDDLE:
                            break;
                        case QTEResult.SUCCESS:
                            break;
                    }
                }
            }
        }

        yield return null;
    }
}
