/*
 * Axe cleave for the Mya entity type that strikes every entity returned by the current challenge's
 * GetEntities(false, true). CastChain adds the first of those entities as the context's target
 * before handing over to the base melee chain. ExecuteAbilityChain shows the tutorial once and
 * runs an untargeted MyaCleave QTE. It then spawns the cleave effect behind the caster after a
 * delay, plays the cleave animation and runs one light base attack per entity, each scaled by the
 * QTE success percentage.
 */
using System.Collections.Generic;
using System.Linq;
using U = UnityEngine;

public class SpellCleaveMyaAbility : MeleeAbility
{
    public U.GameObject cleaveEffect;
    public float cleaveEffectDelay;
    
    public override string QTE_ID
    {
        get
        {
            return "MyaCleave";
        }
    }
    
    protected override System.Collections.IEnumerator CastChain(AbilityContext context)
    {
        IEnumerable<UpdatedCombatChallengeEntity> targets = InstancedMonoBehaviour<ChallengeGUI>.Instance.CurrentChallenge.GetEntities(false, true);
        // ToList()[0] throws when there are no such entities, so at least one must exist when the
        // cast starts.
        UpdatedCombatChallengeEntity target = targets.ToList()[0];
        context.AddNewTarget(target);
        // Returns the base chain's enumerator instead of yielding, so the target is added as soon
        // as this method is called rather than when iteration begins.
        return base.CastChain(context);
    }
    
    public override bool NewIsAvailable(UpdatedCombatChallengeEntity caster)
    {
        UpdatedCombatChallengeEntity_Mya updatedCombatChallengeEntity_Mya = caster as UpdatedCombatChallengeEntity_Mya;
        if (updatedCombatChallengeEntity_Mya && updatedCombatChallengeEntity_Mya.HasAxeSummoned())
        {
            return true;
        }
        return false;
    }
    
    protected override System.Collections.IEnumerator ExecuteAbilityChain(AbilityContext context)
    {
        if (!InstancedMonoBehaviour<QTEHandler>.Instance.HasTutorialBeenShown(QTE_ID))
        {
            QTESkill qteTut = InstancedMonoBehaviour<QTEHandler>.Instance.CreateQTETutorial(null, 0, QTE_ID, null, 0, 2f);
            while (!InstancedMonoBehaviour<QTEHandler>.Instance.TutorialWindow.hasBeenClosed)
            {
                yield return new U.WaitForSeconds(U.Time.deltaTime);
            }
            yield return new U.WaitForSeconds(1f);
        }
        U.Debug.Log("CLEAVE: " + context);
        IEnumerable<UpdatedCombatChallengeEntity> targets = InstancedMonoBehaviour<ChallengeGUI>.Instance.CurrentChallenge.GetEntities(false, true);
        UpdatedCombatChallengeEntity caster = context.NewCaster;
        UpdatedCombatChallengeEntity target = targets.ToList()[0];
        QTESkill qte = InstancedMonoBehaviour<QTEHandler>.Instance.CreateQTE(null, 0, QTE_ID, null, 1, 2f);
        while (qte.IsRunning)
        {
            yield return new U.WaitForEndOfFrame();
        }
        if (cleaveEffect != null)
        {
            yield return new U.WaitForSeconds(cleaveEffectDelay);
            // The effect is offset 0.4 down and 0.8 back from the caster's centre along the
            // caster's own axes, and is destroyed after 2.25 seconds.
            U.Object.Destroy(U.Object.Instantiate(cleaveEffect, caster.Center.transform.position + ((U.Component) caster).transform.up * -0.4f + ((U.Component) caster).transform.forward * -0.8f, ((U.Component) context.NewCaster).transform.rotation), 2.25f);
        }
        yield return new U.WaitForSeconds(0.4f);
        caster.PlayAnimation("SpellCleave", false, 0f, false, false, U.PlayMode.StopSameLayer, U.QueueMode.CompleteOthers);
        yield return new U.WaitForSeconds(0.4f);
        float potency = qte.SuccessPercentage;
        // The ceiling of 20% of base damage times potency; e.g. base damage 30 with potency 0.5
        // gives 3.
        int bonusDamage = U.Mathf.CeilToInt(caster.EntityStats.BaseDamage * 0.2f * potency);
        TryPlaySoundEffect(0);
        U.Debug.Log("Bonus damage : " + bonusDamage);
        yield return new U.WaitForSeconds(0.3f);
        foreach (UpdatedCombatChallengeEntity combatChallengeEntity in targets)
        {
            // The attacks run one after another, each waiting for the previous coroutine, and
            // every hit uses the same potency and a true first flag whatever the QTE result.
            yield return StartCoroutine(context.Challenge.DoBaseAttack(caster, combatChallengeEntity, true, false, DamageType.LIGHT, potency, false, false, false, false, string.Empty, string.Empty, default(U.Color), false));
        }
        yield return new U.WaitForSeconds(1.5f);
        yield break;
    }
}
