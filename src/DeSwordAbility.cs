using Prilatix.SoundClip;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Puts Nate's crystal sword away; it is available only while the caster holds CRYSTAL_SWORD.
/// </summary>
public class DeSwordAbility : Ability
{
    public GameObject EffectPrefab;

    public override bool NewIsAvailable(UpdatedCombatChallengeEntity caster)
    {
        UpdatedCombatChallengeEntity_Nate iwe = caster as UpdatedCombatChallengeEntity_Nate;
        if (iwe == null)
        {
            return false;
        }
        if (iwe && iwe.WeaponState != NateWeaponState.CRYSTAL_SWORD)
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
            // Captured before SwitchWeapon sets the state to BASIC, because that change would make
            // this check false.
            bool isWearingCrystalSword = iwe.WeaponState == NateWeaponState.CRYSTAL_SWORD;

            // SummonCrystalSword is reversed from its last frame so the sword is seen being put
            // away.
            combatChallengeEntity.Animation["SummonCrystalSword"].speed = -1;
            combatChallengeEntity.Animation["SummonCrystalSword"].time = combatChallengeEntity.Animation["SummonCrystalSword"].length;
            combatChallengeEntity.PlayAnimation("SummonCrystalSword", false, 0.0f);

            Destroy(Instantiate(EffectPrefab, iwe.transform.position, iwe.transform.rotation), 3.0f);

            yield return new WaitForSeconds(combatChallengeEntity.Animation["SummonCrystalSword"].length);
            iwe.SwitchWeapon(NateWeaponState.BASIC);

            if (isWearingCrystalSword)
            {
                CrystalSwordBuff crystalSwordBuff = combatChallengeEntity.GetBuff<CrystalSwordBuff>();
                crystalSwordBuff.Remove();
            }

            // A SwordBuff may be absent, so it is removed only when it exists.
            SwordBuff SwordBuff = combatChallengeEntity.GetBuff<SwordBuff>();
            if (SwordBuff != null)
                SwordBuff.Remove();

            combatChallengeEntity.PlayIdleAnimation(true, true, 0.1f, false, PlayMode.StopAll, QueueMode.PlayNow);
        }
        // Restores forward playback so later crystal sword summons are not played backwards.
        combatChallengeEntity.Animation["SummonCrystalSword"].speed = 1;
        combatChallengeEntity.Animation["SummonCrystalSword"].time = 0;

        Finish(context);
        yield return null;
    }
}
