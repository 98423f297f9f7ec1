/*
 * Melee ability whose strike is driven by a quick-time prompt. After the one-time tutorial, the
 * caster faces the target and the prompt runs to completion. Any non-failed result then triggers a
 * base attack and a HitWeakspotBuff whose strength follows the prompt's success. A Nate caster
 * briefly hides while hit particles spawn, and a buried shark-spider target is forced back up. The
 * return trip runs back to the recorded origin rather than jumping.
 */
using System.Collections;
using UnityEngine;
using SolnoVik.V3.Gameplay.CombatChallenge.EntityImplementations;

public class HitWeakspotAbility : MeleeAbility
{
    /// <summary>
    /// Duration in turns given to the HitWeakspotBuff applied on a hit.
    /// </summary>
    public int turnsCount = 5;
    public override string QTE_ID
    {
        get { return GameConsts.TutorialQTEId.HitWeakSpot.ToString(); }
    }

    protected override IEnumerator MoveToTargetChain(AbilityContext context)
    {
        return base.MoveToTargetChain(context);
    }

    protected override IEnumerator ExecuteAbilityChain(AbilityContext context)
    {
        if (!InstancedMonoBehaviour<QTEHandler>.Instance.HasTutorialBeenShown(QTE_ID))
        {
            InstancedMonoBehaviour<QTEHandler>.Instance.CreateQTETutorial(null, 0, QTE_ID, null, 0, 2f);
            // Nothing below runs until the tutorial window reports it was closed; the 1 s pause
            // follows before the real prompt.
            while (InstancedMonoBehaviour<QTEHandler>.Instance.TutorialWindow.hasBeenClosed == false)
            {
                yield return new WaitForSeconds(Time.deltaTime);
            }
            yield return new WaitForSeconds(1f);
        }

        context.NewCaster.LookAtPoint(context.NewGetTarget(0).transform.position);

        UpdatedCombatChallengeEntity target = context.NewGetTarget(0);

        QTESkill qte = InstancedMonoBehaviour<QTEHandler>.Instance.CreateQTE(target, 0, QTE_ID);

        // The result and success percentage are only read after the prompt stops running.
        while (qte.IsRunning)
        {
            yield return new WaitForEndOfFrame();
        }

        if (qte.Result != QTEResult.FAILED)
        {
            UpdatedCombatChallengeEntity_Nate nate = context.NewCaster as UpdatedCombatChallengeEntity_Nate;
            if (nate != null)
            {
                // The Nate model is switched off for 0.6 s while the particles spawn, then back
                // on. Its weak-spot animation is started without waiting for it.
                nate.gameObject.SetActive(false);
                yield return new WaitForSeconds(0.6f);
                Object.Destroy(Object.Instantiate(InstancedMonoBehaviour<AbilityData>.Instance.HitParticlesHard, target.Center.transform.position, target.transform.rotation), 5f);
                nate.gameObject.SetActive(true);
                StartCoroutine(nate.PlayHitWeakSpotAnimation());
                TryPlaySoundEffect(0);
            }
            else
            {
                TryPlaySoundEffect(0);
            }

            bool bonusDamage = false;
            // RemapClamped is given the 0–1 and 0.05–0.4 ranges for the success percentage. A full
            // SUCCESS replaces that with potency 1 and also sets the bonus-damage flag for the
            // base attack.
            float potencty = LAHelpers.RemapClamped(qte.SuccessPercentage, 0f, 1f, 0.05f, 0.4f);
            if (qte.Result == QTEResult.SUCCESS)
            {
                potencty = 1f;
                bonusDamage = true;
            }

            // normal hitting 
            yield return StartCoroutine(context.Challenge.DoBaseAttack(context.NewCaster, target, bonusDamage));

            HitWeakspotBuff b = BaseBuff.ApplyBuff<HitWeakspotBuff>(target, context.NewCaster, potencty);
            b.Duration = turnsCount;

            // Only shark-spider targets in the BURIED state are pulled up. The burrow-up clip is
            // awaited for its full length before the SharkSpiderBuff is removed and idle resumes.
            if (target.GetComponent(typeof(UpdatedCombatChallengeEntity_SharkSpider).Name) != null)
            {
                UpdatedCombatChallengeEntity_SharkSpider sharkSpiderEntity = (UpdatedCombatChallengeEntity_SharkSpider)target;
                if (sharkSpiderEntity && sharkSpiderEntity.State == SharkSpiderState.BURIED)
                {
                    target.PlayAnimation("Burrow up to idle");

                    yield return new WaitForSeconds(target.Animation["Burrow up to idle"].length);

                    SharkSpiderBuff s = target.GetBuff<SharkSpiderBuff>();
                    s.Remove();

                    target.PlayAnimation("idle");
                    yield return new WaitForSeconds(0.2f);
                }
            }
        }

        // The base execute step still runs after the custom hit, including when the prompt failed.
        yield return StartCoroutine(base.ExecuteAbilityChain(context));
    }

    protected override IEnumerator MoveToOriginalChain(AbilityContext context)
    {
        UpdatedCombatChallengeEntity caster = context.NewCaster;
        UpdatedCombatChallengeEntity target = context.NewGetTarget(0);

        // Turns toward the origin, pauses 0.2 s and runs back, then faces the target again before
        // signalling the return.
        caster.LookAtPoint(context.OriginPoint);
        yield return new WaitForSeconds(0.2f);
        yield return StartCoroutine(caster.RunTo(context.OriginPoint, 6f, 0f));
        caster.LookAtPoint(target.transform.position);
        caster.ReturnedFromAttack();
    }
}
