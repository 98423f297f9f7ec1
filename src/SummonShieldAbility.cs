/*
 * Equips a Nate entity with the normal shield. Availability refuses any non-Nate, a Nate holding
 * either crystal weapon, and a Nate that already has a shield summoned. CastChain switches to
 * NORMAL_SHIELD and plays the shield summon clip with an optional effect. It applies a ShieldBuff
 * to the caster shortly before the clip ends and finishes without attacking.
 */
using System.Collections;
using UnityEngine;

public class SummonShieldAbility : Ability
{
    public GameObject EffectPrefab;

    public override bool NewIsAvailable(UpdatedCombatChallengeEntity caster)
    {
        UpdatedCombatChallengeEntity_Nate nate = caster as UpdatedCombatChallengeEntity_Nate;

        if(nate == null)
        {
            return false;
        }

        if (nate)
        {
            // Holding either crystal weapon blocks this summon.
            if(nate.WeaponState == NateWeaponState.CRYSTAL_SWORD || nate.WeaponState == NateWeaponState.CRYSTAL_SHIELD)
            {
                return false;
            }
        }


        if (nate.HasShieldSummoned())
        {
            return false;
        }

        return true;
    }

    protected override IEnumerator CastChain(AbilityContext context)
    {
        UpdatedCombatChallengeEntity combatChallengeEntity = context.NewCaster;
        UpdatedCombatChallengeEntity_Nate nateEntity = (UpdatedCombatChallengeEntity_Nate)(combatChallengeEntity);

        if (nateEntity)
        {
            nateEntity.SwitchWeapon(NateWeaponState.NORMAL_SHIELD);

            combatChallengeEntity.PlayAnimation("Summon(Shield)");

            if (EffectPrefab != null)
            {
                Destroy(Instantiate(EffectPrefab, nateEntity.transform.position, nateEntity.transform.rotation), 3f);
            }

            float length = nateEntity.Animation["Summon(Shield)"].length;
            // Waiting the clip length minus 0.2 seconds places the buff just before the clip ends.
            // Unlike the crystal shield, no sound is played here.
            yield return new WaitForSeconds(length - 0.2f);
            ShieldBuff crystalSwordBuff = BaseBuff.ApplyBuff<ShieldBuff>(combatChallengeEntity, combatChallengeEntity);

            combatChallengeEntity.PlayIdleAnimation(true, true);

        }

        yield return null;

        Finish(context);
    }
}
