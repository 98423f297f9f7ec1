/*
 * Arms a Nate entity with the crystal sword and then attacks. A Nate caster qualifies only when it
 * isn't already holding the crystal sword and isn't in the PACIFIST transformation. CastChain
 * switches the weapon, plays the summon clip and optional effect, and applies a CrystalSwordBuff
 * lasting turnsCount. After a two second pause it runs the base attack chain.
 */
using System.Collections;
using UnityEngine;


public class SummonCrystalSwordAbility : BaseAttackAbility
{
    public GameObject EffectPrefab;
    /// <summary>
    /// Duration given to the CrystalSwordBuff, 3 by default.
    /// </summary>
    public int turnsCount = 3;

    public override bool NewIsAvailable(UpdatedCombatChallengeEntity caster)
    {
        UpdatedCombatChallengeEntity_Nate nate = caster as UpdatedCombatChallengeEntity_Nate;

        if (nate == null)
        {
            return false;
        }
        if (nate && nate.WeaponState == NateWeaponState.CRYSTAL_SWORD)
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

        if (nateEntity)
        {
            TryPlaySoundEffect(0);

            nateEntity.SwitchWeapon(NateWeaponState.CRYSTAL_SWORD);

            combatChallengeEntity.PlayAnimation("SummonCrystalSword");

            if (EffectPrefab != null)
            {
                Destroy(Instantiate(EffectPrefab, nateEntity.transform.position, nateEntity.transform.rotation), 3f);
            }
            CrystalSwordBuff crystalSwordBuff = BaseBuff.ApplyBuff<CrystalSwordBuff>(combatChallengeEntity, combatChallengeEntity);
            crystalSwordBuff.Duration = turnsCount;

            combatChallengeEntity.PlayIdleAnimation(true, true, 0.1f, false, PlayMode.StopAll, QueueMode.PlayNow);

            // The base attack starts after this fixed two second wait, not after the clip's own
            // length.
            yield return new WaitForSeconds(2f);
        }

        yield return StartCoroutine(base.CastChain(context));
    }
}
