/*
 * Raises a crystal barrier for Nate's party while Nate holds the crystal shield. After a one-time
 * tutorial a QTE runs. On a result other than failure Nate plays his attack animation and, if a
 * barrier prefab is set, one barrier is placed ahead of the party's centroid, shown, and linked to
 * a one-turn NateCrystalBarrierBuff on each party member. The ability finishes whatever the QTE
 * result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NateCrystalBarrierAbility : Ability
{
    public GameObject EffectPrefab;

    public GameObject crystalBarrier;

    public Transform transformEffect;

    private float damageMultiplier = 4f;

    public override string QTE_ID
    {
        get
        {
            return "CrystalBarrier";
        }
    }

    public override bool NewIsAvailable(UpdatedCombatChallengeEntity caster)
    {
        UpdatedCombatChallengeEntity_Nate updatedCombatChallengeEntity_Nate = caster as UpdatedCombatChallengeEntity_Nate;
        // Unity's object-to-bool conversion makes this false for a null or non-Nate caster.
        return updatedCombatChallengeEntity_Nate && updatedCombatChallengeEntity_Nate.WeaponState == NateWeaponState.CRYSTAL_SHIELD;
    }

    protected override IEnumerator CastChain(AbilityContext context)
    {
        if (!QTEHandler.Instance.HasTutorialBeenShown(this.QTE_ID))
        {
            QTESkill qte = QTEHandler.Instance.CreateQTETutorial(null, 0, this.QTE_ID, null, 0, 2f);
            while (!QTEHandler.Instance.TutorialWindow.hasBeenClosed)
            {
                yield return new WaitForSeconds(Time.deltaTime);
            }
            yield return new WaitForSeconds(1f);
        }
        IEnumerable<UpdatedCombatChallengeEntity> targets = context.Challenge.GetEntities(false, true);
        UpdatedCombatChallengeEntity_Nate nate = (UpdatedCombatChallengeEntity_Nate)context.NewCaster;
        QTESkill qte2 = QTEHandler.Instance.CreateQTE(null, 0, this.QTE_ID, null, 0, 2f);
        while (qte2.IsRunning)
        {
            yield return new WaitForEndOfFrame();
        }
        // Partial success raises the full barrier; only failure skips it.
        if (qte2.Result != QTEResult.FAILED)
        {
            yield return new WaitForSeconds(0.3f);
            context.NewCaster.PlayAttackAnimation1(false, 0.1f);
            if (this.crystalBarrier != null)
            {
                yield return new WaitForSeconds(0.3f);
                this.TryPlaySoundEffect(0);
                // The centroid is the plain average of the party positions; with members at x = 0
                // and x = 4 it lands at x = 2.
                IEnumerable<UpdatedCombatChallengeEntity> partyEntities = context.Challenge.GetEntities(true, true);
                Vector3 centroid = Vector3.zero;
                int count = 0;
                foreach (UpdatedCombatChallengeEntity target in partyEntities)
                {
                    centroid += target.transform.position;
                    count++;
                }
                centroid /= (float)count;
                // Only Nate's yaw is kept, so the barrier stands upright and faces the way he
                // does.
                Quaternion rot = Quaternion.Euler(0f, context.NewCaster.transform.eulerAngles.y, 0f);
                GameObject shield = (GameObject)UnityEngine.Object.Instantiate(this.crystalBarrier, centroid, rot);
                // Pushed two units along the barrier's own forward axis, away from the party
                // centre.
                shield.transform.position += shield.transform.forward * 2f;
                CrystalBarrierEffect effect = shield.GetComponent<CrystalBarrierEffect>();
                // The buffs are applied only after the show coroutine completes.
                yield return StartCoroutine(effect.Show());
                foreach (UpdatedCombatChallengeEntity target in partyEntities)
                {
                    NateCrystalBarrierBuff barrierBuff = BaseBuff.ApplyBuff<NateCrystalBarrierBuff>(target, context.NewCaster);
                    // Every buff points at this same barrier instance, so the party shares one
                    // visual.
                    barrierBuff.barrierEffect = effect;
                    barrierBuff.Duration = 1;
                }
            }
            yield return new WaitForSeconds(0.6f);
            nate.PlayIdleAnimation(true, false, 0.1f, false, PlayMode.StopSameLayer, QueueMode.CompleteOthers);
            yield return new WaitForSeconds(0.4f);
        }
        yield return null;
        base.Finish(context);
        yield break;
    }
}
