/*
 * Returns a Mya entity from its axe state to the BASIC weapon state. It plays the "CharStateUp"
 * clip in reverse, spawns a short-lived effect, and removes the caster's AxeBuff once the clip has
 * run. The ability is offered only to a Mya caster whose weapon state is not BASIC.
 */
using Prilatix.SoundClip;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DeAxeAbility : Ability {

    public GameObject EffectPrefab;

    public override bool NewIsAvailable(UpdatedCombatChallengeEntity caster)
    {
        UpdatedCombatChallengeEntity_Mya iwe = caster as UpdatedCombatChallengeEntity_Mya;
        if (iwe == null)
        {
            return false;
        }
        if (iwe && iwe.WeaponState == MyaWeaponState.BASIC)
        {
            return false;
        }
        return true;
    }

    protected override IEnumerator CastChain(AbilityContext context)
    {
        UpdatedCombatChallengeEntity combatChallengeEntity = context.NewCaster;
        UpdatedCombatChallengeEntity_Mya iwe = (UpdatedCombatChallengeEntity_Mya)combatChallengeEntity;
        if (iwe)
        {
            iwe.SwitchWeapon(MyaWeaponState.BASIC);

            // A speed of -1 with time set to the clip length makes the clip play backwards from
            // its end.
            combatChallengeEntity.Animation["CharStateUp"].speed = -1;
            combatChallengeEntity.Animation["CharStateUp"].time = combatChallengeEntity.Animation["CharStateUp"].length;
            combatChallengeEntity.PlayAnimation("CharStateUp", false, 0.0f);

            Destroy(Instantiate(EffectPrefab, iwe.transform.position, iwe.transform.rotation), 2.0f);

            // Waits one full clip length, so the buff is removed and idle resumes only after the
            // reverse animation is done.
            yield return new WaitForSeconds(combatChallengeEntity.Animation["CharStateUp"].length);

            AxeBuff axeBuff = combatChallengeEntity.GetBuff<AxeBuff>();
            axeBuff.Remove();

            Debug.Log(axeBuff.AppliedTo);

            combatChallengeEntity.PlayIdleAnimation(true, true, 0.1f, false, PlayMode.StopAll, QueueMode.PlayNow);
        }
        // Restores forward playback from the start so later uses of "CharStateUp" play normally.
        combatChallengeEntity.Animation["CharStateUp"].speed = 1;
        combatChallengeEntity.Animation["CharStateUp"].time = 0;

        Finish(context);
        yield return null;
    }
}
