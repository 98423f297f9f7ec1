/*
 * Summons the crystal sword like SummonCrystalSwordAbility but makes no attack afterwards.
 * Availability rejects anything but a Nate, a Nate already holding the crystal sword, and the
 * PACIFIST transformation. CastChain switches the weapon, plays the summon clip and optional
 * effect, and applies a CrystalSwordBuff lasting turnsCount to the caster. It then waits two
 * seconds and calls Finish.
 */
using UnityEngine;
using System.Collections;

public class SummonCrystalSwordNoTargetAbility : Ability
{
    public GameObject EffectPrefab;
    /// <summary>
    /// Duration given to the CrystalSwordBuff, 3 by default.
    /// </summary>
    public int turnsCount = 3;

    public override bool NewIsAvailable(UpdatedCombatChallengeEntity caster)
    {
        UpdatedCombatChallengeEntity_Nate nate = caster as UpdatedCombatChallengeEntity_Nate;
        
        if(nate == null)
        {
            return false;
        }

        if(nate && nate.WeaponState == NateWeaponState.CRYSTAL_SWORD)
        {
            return false;
        }

        if(nate.TranformationState == NateTransformationState.PACIFIST)
        {
            return false;
        }

        return true;
    }

    protected override IEnumerator CastChain(AbilityContext context)
    {
        UpdatedCombatChallengeEntity combatChallengeEntity = context.NewCaster;
        UpdatedCombatChallengeEntity_Nate nateEntity = (UpdatedCombatChallengeEntity_Nate)(combatChallengeEntity);

        if(nateEntity)
        {
            TryPlaySoundEffect(0);

            nateEntity.SwitchWeapon(NateWeaponState.CRYSTAL_SWORD);

            combatChallengeEntity.PlayAnimation("SummonCrystalSword");

            Debug.Log("SUMMONING SWORD !!!");

            if (EffectPrefab != null)
            {
                Destroy(Instantiate(EffectPrefab, nateEntity.transform.position, nateEntity.transform.rotation), 3f);
            }
            CrystalSwordBuff crystalSwordBuff = BaseBuff.ApplyBuff<CrystalSwordBuff>(combatChallengeEntity, combatChallengeEntity);
            crystalSwordBuff.Duration = turnsCount;

            combatChallengeEntity.PlayIdleAnimation(true, true, 0.1f, false, PlayMode.StopAll, QueueMode.PlayNow);

            yield return new WaitForSeconds(2f);
        }

        yield return null;

        // Finish runs whether or not the caster was a Nate, so the ability ends without dealing
        // damage.
        Finish(context);
    }
}
