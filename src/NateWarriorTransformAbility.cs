/*
 * Turns Nate into his warrior form for a number of turns and with a strength multiplier, both
 * taken from the current level. Casting applies a NateWarriorBuff. It keeps a sword that is
 * already summoned, or else summons the first normal sword through a SwordBuff that lasts the same
 * number of turns. It then plays the transformation animation.
 */
using System;
using System.Collections;
using UnityEngine;

public class NateWarriorTransformAbility : AbilityWithLevels
{
    [Serializable]
    public class NateWarriorTransformLevel : AbilityLevel
    {
        public int turnsCount = 3;

        public float strengthMultiplier = 1.5f;
    }

    public NateWarriorTransformAbility.NateWarriorTransformLevel[] levels;

    public GameObject SummonSwordEffect;

    public override AbilityLevel[] Levels
    {
        get
        {
            return this.levels;
        }
    }

    public override bool NewIsAvailable(UpdatedCombatChallengeEntity caster)
    {
        UpdatedCombatChallengeEntity_Nate updatedCombatChallengeEntity_Nate = (UpdatedCombatChallengeEntity_Nate)caster;
        // Warrior form is blocked only while Nate is pacifist; otherwise the base availability
        // check decides.
        return updatedCombatChallengeEntity_Nate.TranformationState != NateTransformationState.PACIFIST && base.NewIsAvailable(caster);
    }

    protected override IEnumerator CastChain(AbilityContext context)
    {
        UpdatedCombatChallengeEntity_Nate nate = context.NewCaster as UpdatedCombatChallengeEntity_Nate;
        int turnsCount = this.levels[this.CurrentLevelIndex].turnsCount;
        float strengthMultiplier = this.levels[this.CurrentLevelIndex].strengthMultiplier;
        if (nate != null)
        {
            NateWarriorBuff warriorBuff = BaseBuff.ApplyBuff<NateWarriorBuff>(nate, nate);
            warriorBuff.ApplyWarrior(turnsCount, strengthMultiplier);
            NateWeaponState newWeapon = NateWeaponState.NORMAL_SWORD_1;
            // An already summoned sword keeps its current state, so a crystal sword stays crystal.
            if (nate.HasSwordSummoned())
            {
                newWeapon = nate.WeaponState;
            }
            else
            {
                SwordBuff swordBuff = BaseBuff.ApplyBuff<SwordBuff>(nate, nate);
                // The summoned sword expires on the same turn count as the warrior buff.
                swordBuff.Duration = turnsCount;
            }
            nate.SwitchWeapon(newWeapon);
            nate.TransformNate(NateTransformationState.WARRIOR);
            yield return StartCoroutine(nate.PlayWarriorTransformAnimation());
            yield return new WaitForSeconds(2f);
            nate.PlayIdleAnimation(true, false, 0.1f, false, PlayMode.StopSameLayer, QueueMode.CompleteOthers);
        }
        yield return null;
        Finish(context);
        yield break;
    }
}
