/*
 * Dismisses a Nate entity's crystal shield. It plays the "Summon(Shield)" clip in reverse,
 * switches the weapon back to BASIC after the clip, removes the CrystalShieldBuff and returns to
 * idle. The ability is available only to a Nate caster that currently holds CRYSTAL_SHIELD.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DeShieldAbility : Ability
{
    public override bool NewIsAvailable(UpdatedCombatChallengeEntity caster)
    {
        UpdatedCombatChallengeEntity_Nate iwe = caster as UpdatedCombatChallengeEntity_Nate;
        if (iwe == null)
        {
            return false;
        }
        if (iwe && iwe.WeaponState != NateWeaponState.CRYSTAL_SHIELD)
        {
            return false;
        }
        return true;
    }

    protected override IEnumerator CastChain(AbilityContext context)
    {
        UpdatedCombatChallengeEntity combatChallengeEntity = context.NewCaster;
        UpdatedCombatChallengeEntity_Nate iwe = (UpdatedCombatChallengeEntity_Nate)combatChallengeEntity;
        if (iwe)
        {
            // The state is captured before SwitchWeapon changes it to BASIC, because the buff
            // removal below depends on the earlier state.
            bool isWearingCrystalShield = iwe.WeaponState == NateWeaponState.CRYSTAL_SHIELD;

            // A speed of -1 with time at the clip's length plays the summon clip backwards.
            combatChallengeEntity.Animation["Summon(Shield)"].speed = -1;
            combatChallengeEntity.Animation["Summon(Shield)"].time = combatChallengeEntity.Animation["Summon(Shield)"].length;
            combatChallengeEntity.PlayAnimation("Summon(Shield)", false, 0.0f);

            yield return new WaitForSeconds(combatChallengeEntity.Animation["Summon(Shield)"].length);
            iwe.SwitchWeapon(NateWeaponState.BASIC);

            if (isWearingCrystalShield)
            {
                CrystalShieldBuff crystalShieldBuff = combatChallengeEntity.GetBuff<CrystalShieldBuff>();
                crystalShieldBuff.Remove();
            }
            CrystalShieldBuff ShieldBuff = combatChallengeEntity.GetBuff<CrystalShieldBuff>();
                ShieldBuff.Remove();

            combatChallengeEntity.PlayIdleAnimation(true, true, 0.1f, false, PlayMode.StopAll, QueueMode.PlayNow);
        }
        // Resets the clip to forward playback from time 0 so the next shield summon animates
        // normally.
        combatChallengeEntity.Animation["Summon(Shield)"].speed = 1;
        combatChallengeEntity.Animation["Summon(Shield)"].time = 0;

        Finish(context);
        yield return null;
    }
}
