/*
 * Puts the caster into a defending stance. An IxvaNix caster with thorns cannot choose it. A
 * caster carrying a NateCrystalBarrierBuff does not get IsDefending set; instead it shows its
 * defensive stance animation if it has one. The cast-effect step is replaced so the defend logic
 * starts after a single frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Defending; a UpdatedCombatChallengeEntity_IxvaNix with thorns cannot use it.
/// </summary>
public class DefendAbility : Ability
{
    public override bool NewIsAvailable(UpdatedCombatChallengeEntity caster)
    {
        UpdatedCombatChallengeEntity_IxvaNix casterKkentity = caster as UpdatedCombatChallengeEntity_IxvaNix;
        if (casterKkentity != null && casterKkentity.HasThorns)
        {
            return false;
        }
        return base.NewIsAvailable(caster);
    }
    protected override IEnumerator CastChain(AbilityContext context)
    {
        var caster = context.NewCaster;
        bool HasCrystalBarrier = false;
        // Scans every buff; a single NateCrystalBarrierBuff is enough to take the barrier branch.
        foreach (var buff in caster.GetBuffs())
        {
            if (buff is NateCrystalBarrierBuff)
            {
                HasCrystalBarrier = true;
            }
        }

        if (!HasCrystalBarrier)
        {
            context.NewCaster.IsDefending = true;
            context.NewCaster.PlayIdleAnimation(true, false, 0.1f);
        }
        else
        {
            // With a crystal barrier the flag is cleared rather than set, so only the stance
            // animation changes.
            context.NewCaster.IsDefending = false;
            // The defensive stance plays only when the caster has that clip; otherwise it falls
            // back to idle.
            if (caster.GetAnimation(caster.AnimationData.GetDefensiveStance()))
            {
                caster.PlayAnimation(caster.AnimationData.GetDefensiveStance(), true);
            }
            else 
            {
                caster.PlayIdleAnimation(true, false, 0.1f);
            }
        }

        // The "Defending" text is shown only when running inside the Unity editor.
        if (Application.isEditor)
        {
            InstancedMonoBehaviour<DamageTextHandler>.Instance.DisplayText(context.NewCaster, "(Editor:) Defending", Color.yellow, 1.0f, false);
        }
        yield return null;
        Finish(context);
    }

    /// <summary>
    /// Skips any cast spell effect and starts CastChain after one frame without waiting for it to
    /// end.
    /// </summary>
    protected override IEnumerator ShowCastSpellEffect (AbilityContext context)
    {
        yield return null;
        StartCoroutine(CastChain (context));
    }
}
