/*
 * Summons Nate's normal sword and then attacks. A Nate caster qualifies unless it is PACIFIST or
 * already has a sword summoned, and its current WeaponState isn't checked. CastChain switches to
 * NORMAL_SWORD_1, reuses the SummonCrystalSword clip and applies a SwordBuff lasting turnsCount.
 * After two seconds it runs the base attack chain.
 */
using System.Collections;
using UnityEngine;

public class SummonSwordAbility : BaseAttackAbility
{
    public GameObject EffectPrefab;
    public int turnsCount = 3;

    public override bool NewIsAvailable(UpdatedCombatChallengeEntity caster)
    {
        UpdatedCombatChallengeEntity_Nate nate = caster as UpdatedCombatChallengeEntity_Nate;

        if (nate == null)
        {
            return false;
        }
        if (nate.TranformationState == NateTransformationState.PACIFIST)
        {
            return false;
        }

        if (nate.HasSwordSummoned())
        {
            return false;
        }
        return true;
    }

    protected override IEnumerator CastChain(AbilityContext context)
    {
        UpdatedCombatChallengeEntity combatChallengeEntity = context.NewCaster;
        // The as-cast gives null for a non-Nate caster, which skips the summon block but still
        // runs the base attack.
        UpdatedCombatChallengeEntity_Nate nateEntity = combatChallengeEntity as UpdatedCombatChallengeEntity_Nate;

        if (nateEntity)
        {
            nateEntity.SwitchWeapon(NateWeaponState.NORMAL_SWORD_1);

            combatChallengeEntity.PlayAnimation("SummonCrystalSword");

            if (EffectPrefab != null)
            {
                Destroy(Instantiate(EffectPrefab, nateEntity.transform.position, nateEntity.transform.rotation), 3f);
            }
            SwordBuff swordBuff = BaseBuff.ApplyBuff<SwordBuff>(combatChallengeEntity, combatChallengeEntity);
            // turnsCount defaults to 3 turns.
            swordBuff.Duration = turnsCount;
            Debug.Log(swordBuff.AppliedTo);
            combatChallengeEntity.PlayIdleAnimation(true, true, 0.1f, false, PlayMode.StopAll, QueueMode.PlayNow);

            yield return new WaitForSeconds(2f);
        }

        yield return StartCoroutine(base.CastChain(context));
    }
}
