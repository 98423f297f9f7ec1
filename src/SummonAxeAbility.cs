/*
 * Lets a Mya entity switch to her axe and then attack. Only a Mya caster that isn't already
 * holding the axe qualifies. CastChain switches the weapon, plays the power-up clip and a
 * short-lived effect, and applies an AxeBuff to the caster herself. It then hands over to the base
 * attack chain.
 */
using System.Collections;
using UnityEngine;

public class SummonAxeAbility : BaseAttackAbility
{
    public GameObject EffectPrefab;

    public override bool NewIsAvailable(UpdatedCombatChallengeEntity caster)
    {
        UpdatedCombatChallengeEntity_Mya mya = caster as UpdatedCombatChallengeEntity_Mya;

        if(mya == null)
        {
            return false;
        }

        if (mya && mya.WeaponState == MyaWeaponState.AXE)
        {
            return false;
        }

        return true;
    }

    protected override IEnumerator CastChain(AbilityContext context)
    {
        UpdatedCombatChallengeEntity combatChallengeEntity = context.NewCaster;
        UpdatedCombatChallengeEntity_Mya myaEntity = (UpdatedCombatChallengeEntity_Mya)combatChallengeEntity;

        if (myaEntity)
        {
            TryPlaySoundEffect(0);
            myaEntity.SwitchWeapon(MyaWeaponState.AXE);

            yield return new WaitForSeconds(.2f);

            combatChallengeEntity.PlayAnimation("CharStateUp");

            // The spawned effect object is destroyed 5 seconds after it is created.
            GameObject.Destroy(GameObject.Instantiate(EffectPrefab, myaEntity.transform.position, myaEntity.transform.rotation) as GameObject, 5f);

            AxeBuff axeBuff = BaseBuff.ApplyBuff<AxeBuff>(combatChallengeEntity, combatChallengeEntity);

            combatChallengeEntity.PlayIdleAnimation(true, true, 0.1f, false, PlayMode.StopAll, QueueMode.PlayNow);
            // The attack from base.CastChain starts only after this fixed 2.5 second pause,
            // whether or not the caster was a Mya.
            yield return new WaitForSeconds(2.5f);
        }

        yield return StartCoroutine(base.CastChain(context));
    }
}
