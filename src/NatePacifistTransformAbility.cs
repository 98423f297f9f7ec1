/*
 * Turns Nate into his pacifist form. The ability is available to any non-Nate caster, and to Nate
 * only when he is neither warrior nor pacifist. Casting removes the sword or shield buff that
 * matches his current weapon state, sets the basic weapon and the pacifist state, and plays the
 * transformation. It then applies a NatePacifistBuff set from the current level's turn count and
 * health and endurance multipliers.
 */
using System;
using System.Collections;
using UnityEngine;

public class NatePacifistTransformAbility : AbilityWithLevels
{
    [Serializable]
    public class NatePacifistTransformAbilityLevel : AbilityLevel
    {
        /// <summary>
        /// These three level values are passed straight to ApplyPacifist.
        /// </summary>
        public int turnsCount = 3;

        public float healthMultiplier = 1.5f;

        public float enduranceMultiplier = 1.5f;
    }

    public NatePacifistTransformAbility.NatePacifistTransformAbilityLevel[] levels;

    public override AbilityLevel[] Levels
    {
        get
        {
            return this.levels;
        }
    }

    public override bool NewIsAvailable(UpdatedCombatChallengeEntity caster)
    {
        UpdatedCombatChallengeEntity_Nate updatedCombatChallengeEntity_Nate = caster as UpdatedCombatChallengeEntity_Nate;
        // A null caster also passes, since the first check is a null test.
        return updatedCombatChallengeEntity_Nate == null || (updatedCombatChallengeEntity_Nate.TranformationState != NateTransformationState.WARRIOR && updatedCombatChallengeEntity_Nate.TranformationState != NateTransformationState.PACIFIST);
    }

    protected override IEnumerator CastChain(AbilityContext context)
    {
        UpdatedCombatChallengeEntity_Nate nate = context.NewCaster as UpdatedCombatChallengeEntity_Nate;
        if (nate != null)
        {
            // Each buff is removed only when the weapon state matches it, so at most one sword
            // buff and one shield buff are removed.
            if (nate.HasSwordSummoned())
            {
                if (nate.WeaponState == NateWeaponState.CRYSTAL_SWORD)
                {
                    CrystalSwordBuff crystalSwordBuff = nate.GetBuff<CrystalSwordBuff>();
                    if (crystalSwordBuff != null)
                    {
                        crystalSwordBuff.Remove();
                    }
                }
                if (nate.WeaponState == NateWeaponState.NORMAL_SWORD_1)
                {
                    SwordBuff sword = nate.GetBuff<SwordBuff>();
                    if (sword != null)
                    {
                        sword.Remove();
                    }
                }
            }
            if (nate.HasShieldSummoned())
            {
                if (nate.WeaponState == NateWeaponState.CRYSTAL_SHIELD)
                {
                    CrystalShieldBuff crystalShieldBuff = nate.GetBuff<CrystalShieldBuff>();
                    if (crystalShieldBuff != null)
                    {
                        crystalShieldBuff.Remove();
                    }
                }
                if (nate.WeaponState == NateWeaponState.NORMAL_SHIELD)
                {
                    ShieldBuff shield = nate.GetBuff<ShieldBuff>();
                    if (shield != null)
                    {
                        shield.Remove();
                    }
                }
            }
            // The weapon is reset to BASIC only after the matching buffs are gone, and before the
            // form changes.
            nate.SwitchWeapon(NateWeaponState.BASIC);
            nate.TransformNate(NateTransformationState.PACIFIST);
            yield return StartCoroutine(nate.PlayPacifistTransformAnimation());
            nate.PlayIdleAnimation(true, false, 0.1f, false, PlayMode.StopSameLayer, QueueMode.CompleteOthers);
        }
        // The level is read even for a non-Nate caster, so CurrentLevelIndex must be inside
        // levels.
        NatePacifistTransformAbility.NatePacifistTransformAbilityLevel level = this.levels[this.CurrentLevelIndex];
        int turnsCount = level.turnsCount;
        float healthMultiplier = level.healthMultiplier;
        float enduranceMultiplier = level.enduranceMultiplier;
        // Runs only when the caster is Nate, since the buff needs a target.
        if (nate != null)
        {
            NatePacifistBuff pacifist = BaseBuff.ApplyBuff<NatePacifistBuff>(nate, nate);
            pacifist.ApplyPacifist(turnsCount, healthMultiplier, enduranceMultiplier);
        }
        yield return null;
        Finish(context);
        yield break;
    }
}
