/*
 * Gives a Nate entity the crystal shield without attacking. Only a Nate that isn't already holding
 * the crystal shield qualifies. CastChain switches the weapon, plays the shield summon clip with
 * an optional effect, applies a CrystalShieldBuff to the caster near the end of the clip, then
 * finishes the ability.
 */
using UnityEngine;
using System.Collections;

public class SummonCrystalShieldAbility : Ability
{
    public GameObject EffectPrefab;

    public override bool NewIsAvailable(UpdatedCombatChallengeEntity caster)
    {
        UpdatedCombatChallengeEntity_Nate nate = caster as UpdatedCombatChallengeEntity_Nate;

        if(nate == null)
        {
            return false;
        }

        if (nate && nate.WeaponState == NateWeaponState.CRYSTAL_SHIELD)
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

            nateEntity.SwitchWeapon(NateWeaponState.CRYSTAL_SHIELD);

            combatChallengeEntity.PlayAnimation("Summon(Shield)");

            if (EffectPrefab != null)
            {
                Destroy(Instantiate(EffectPrefab, nateEntity.transform.position, nateEntity.transform.rotation),3f);
            }

            // The buff lands 0.2 seconds before the summon clip ends, so a 1.5 second clip gives a
            // 1.3 second wait.
            float length = nateEntity.Animation["Summon(Shield)"].length;
            yield return new WaitForSeconds(length - 0.2f);
            CrystalShieldBuff crystalSwordBuff = BaseBuff.ApplyBuff<CrystalShieldBuff>(combatChallengeEntity, combatChallengeEntity);

            combatChallengeEntity.PlayIdleAnimation(true);

        }

        // Finish runs even when the caster is not a Nate, so the ability always closes.
        yield return null;

        Finish(context);
    }
}
