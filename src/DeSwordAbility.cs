/*
 * Dismisses a Nate entity's crystal sword. It plays "SummonCrystalSword" in reverse with a
 * 3-second effect, then switches the weapon to BASIC once the clip ends. After that it removes
 * CrystalSwordBuff and any SwordBuff and restores idle. The ability is offered only to a Nate
 * caster currently in the CRYSTAL_SWORD weapon state.
 */
using Prilatix.SoundClip;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DeSwordAbility : Ability
{
    public GameObject EffectPrefab;

    public override bool NewIsAvailable(UpdatedCombatChallengeEntity caster)
    {
        UpdatedCombatChallengeEntity_Nate nate = caster as UpdatedCombatChallengeEntity_Nate;
        if (nate == null)
        {
            return false;
        }
        if (nate && nate.WeaponState != NateWeaponState.CRYSTAL_SWORD)
        {
            return false;
        }
        return true;
    }

    protected override IEnumerator CastChain(AbilityContext context)
    {
        UpdatedCombatChallengeEntity combatChallengeEntity = context.NewCaster;
        UpdatedCombatChallengeEntity_Nate nate = (UpdatedCombatChallengeEntity_Nate)combatChallengeEntity;
        if (nate)
        {
            // Read before SwitchWeapon sets BASIC, so the check below still reflects the sword
            // state at cast time.
            bool isWearingCrystalSword = nate.WeaponState == NateWeaponState.CRYSTAL_SWORD;

            // Negative speed and time at the clip length make the summon clip run backwards as an
            // unsummon.
            combatChallengeEntity.Animation["SummonCrystalSword"].speed = -1;
            combatChallengeEntity.Animation["SummonCrystalSword"].time = combatChallengeEntity.Animation["SummonCrystalSword"].length;
            combatChallengeEntity.PlayAnimation("SummonCrystalSword", false, 0.0f);

            Destroy(Instantiate(EffectPrefab, nate.transform.position, nate.transform.rotation), 3.0f);

            yield return new WaitForSeconds(combatChallengeEntity.Animation["SummonCrystalSword"].length);
            nate.SwitchWeapon(NateWeaponState.BASIC);

            if (isWearingCrystalSword)
            {
                CrystalSwordBuff crystalSwordBuff = combatChallengeEntity.GetBuff<CrystalSwordBuff>();
                crystalSwordBuff.Remove();
            }

            // SwordBuff may be absent, so it is removed only when found.
            SwordBuff SwordBuff = combatChallengeEntity.GetBuff<SwordBuff>();
            if (SwordBuff != null)
                SwordBuff.Remove();

            combatChallengeEntity.PlayIdleAnimation(true, true, 0.1f, false, PlayMode.StopAll, QueueMode.PlayNow);
        }
        // Returns the clip to normal forward playback for the next summon.
        combatChallengeEntity.Animation["SummonCrystalSword"].speed = 1;
        combatChallengeEntity.Animation["SummonCrystalSword"].time = 0;

        Finish(context);
        yield return null;
    }
}
