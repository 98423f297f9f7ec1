/*
 * Self-buff ability: after the one-time tutorial, a prompt runs on the caster. Once it ends and a
 * fixed 4 s passes, any non-failed result applies the thorn visuals and an optional short-lived
 * effect. It also applies a ThornBuff whose potency is the success percentage and whose turn count
 * comes from the current level.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Self-buff that coats IxvaNix in thorns; its duration in turns comes from the current level.
/// </summary>
public class IxvaNixThornAbility : AbilityWithLevels
{
    [Serializable]
    public class IxvaNixThornAbilityLevel : AbilityLevel
    {
        /// <summary>
        /// Turns the ThornBuff lasts at this level.
        /// </summary>
        public int turnsCount = 2;
    }

    public IxvaNixThornAbilityLevel[] levels;
    public GameObject thornEffect;

    public override string QTE_ID
    {
        get { return GameConsts.TutorialQTEId.Thorns.ToString(); }
    }

    public override AbilityLevel[] Levels
    {
        get { return levels; }
    }
    public override bool NewIsAvailable(UpdatedCombatChallengeEntity caster)
    {
        // Assumes the caster is IxvaNix; any other caster throws here.
        UpdatedCombatChallengeEntity_IxvaNix ixvaNix = caster as UpdatedCombatChallengeEntity_IxvaNix;
        // Refuses a second cast while thorns are already on.
        if (ixvaNix.HasThorns)
            return false;
        return base.NewIsAvailable(caster);
    }

    protected override IEnumerator CastChain(AbilityContext context)
    {
        if (!InstancedMonoBehaviour<QTEHandler>.Instance.HasTutorialBeenShown(QTE_ID))
        {
            InstancedMonoBehaviour<QTEHandler>.Instance.CreateQTETutorial(null, 0, QTE_ID, null, 0, 2f);
            while (InstancedMonoBehaviour<QTEHandler>.Instance.TutorialWindow.hasBeenClosed == false)
            {
                yield return new WaitForSeconds(Time.deltaTime);
            }
            yield return new WaitForSeconds(1f);
        }

        var qte = InstancedMonoBehaviour<QTEHandler>.Instance.CreateQTE(context.NewCaster, 0, QTE_ID, null, 0, 2f);
        while (qte.IsRunning)
        {
            yield return new WaitForEndOfFrame();
        }

        // The 4 s wait runs regardless of the result, before anything is applied.
        yield return new WaitForSeconds(4f);

        if (qte.Result != QTEResult.FAILED)
        {
            var potency = qte.SuccessPercentage;
            TryPlaySoundEffect();
            // This cast assumes an IxvaNix caster; any other type gives null here.
            yield return StartCoroutine((context.NewCaster as UpdatedCombatChallengeEntity_IxvaNix).ApplyThorns());

            if (thornEffect != null)
            {
                Destroy(Instantiate(thornEffect, context.NewCaster.transform.position, Quaternion.identity), 1.06f);
            }

            var buff = BaseBuff.ApplyBuff<ThornBuff>(context.NewCaster, context.NewCaster, potency);
            // CurrentLevelIndex must fall inside levels, or the lookup throws.
            buff.ApplyThorn(levels[CurrentLevelIndex].turnsCount);
        }

        yield return null;
        Finish(context);
    }

}
