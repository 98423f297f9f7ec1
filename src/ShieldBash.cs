/*
 * Melee shield bash offered only to a caster of the Nate entity type that has a shield summoned.
 * Its chain shows the tutorial once and runs the ShieldBash QTE on the target. On any result other
 * than FAILED, it plays the shield attack animation, spawns the shared bash effect at the target's
 * centre and runs a light base attack scaled by the QTE success percentage. After that base attack
 * it calls TakeEnduranceDamage with 3. A FAILED QTE skips all of this and the chain ends.
 */
using U = UnityEngine;

public class ShieldBash : MeleeAbility
{
    private float qtePercentage;
    
    public override string QTE_ID
    {
        get
        {
            return "ShieldBash";
        }
    }
    
    public override bool NewIsAvailable(UpdatedCombatChallengeEntity caster)
    {
        UpdatedCombatChallengeEntity_Nate updatedCombatChallengeEntity_Nate = caster as UpdatedCombatChallengeEntity_Nate;
        // Other entity types fail the as-cast and give null, which the UnityEngine.Object bool
        // conversion treats as false.
        if (updatedCombatChallengeEntity_Nate && updatedCombatChallengeEntity_Nate.HasShieldSummoned())
        {
            return true;
        }
        return false;
    }
    
    protected override System.Collections.IEnumerator ExecuteAbilityChain(AbilityContext context)
    {
        if (!InstancedMonoBehaviour<QTEHandler>.Instance.HasTutorialBeenShown(QTE_ID))
        {
            // The tutorial is created with no target, unlike the QTE below.
            QTESkill qteTut = InstancedMonoBehaviour<QTEHandler>.Instance.CreateQTETutorial(null, 0, QTE_ID, null, 0, 2f);
            while (!InstancedMonoBehaviour<QTEHandler>.Instance.TutorialWindow.hasBeenClosed)
            {
                yield return new U.WaitForSeconds(U.Time.deltaTime);
            }
            yield return new U.WaitForSeconds(1f);
        }
        UpdatedCombatChallengeEntity caster = context.NewCaster;
        UpdatedCombatChallengeEntity target = context.NewGetTarget(0);
        QTESkill qte = InstancedMonoBehaviour<QTEHandler>.Instance.CreateQTE(target, 0, "ShieldBash", null, 0, 2f);
        while (qte.IsRunning)
        {
            yield return new U.WaitForEndOfFrame();
        }
        if (qte.Result != QTEResult.FAILED)
        {
            context.NewCaster.PlayAnimation("Attack1(Shield)", false, 0.1f, false, false, U.PlayMode.StopSameLayer, U.QueueMode.CompleteOthers);
            TryPlaySoundEffect(0);
            if (InstancedMonoBehaviour<AbilityData>.Instance.BashEffect != null)
            {
                U.GameObject bashEffect = U.Object.Instantiate((U.Object)InstancedMonoBehaviour<AbilityData>.Instance.BashEffect, target.Center.transform.position, ((U.Component) target).transform.rotation) as U.GameObject;
                // Placed with the target's rotation, then tilted 90 degrees about its own x axis,
                // and destroyed after 1.5 seconds.
                bashEffect.transform.Rotate(90f, 0f, 0f);
                U.Object.Destroy((U.Object)bashEffect, 1.5f);
            }
            yield return new U.WaitForSeconds(0.5f);
            yield return StartCoroutine(context.Challenge.DoBaseAttack(caster, target, false, false, DamageType.LIGHT, qte.SuccessPercentage, false, false, false, false, string.Empty, string.Empty, default(U.Color), false));
            // Runs only after the base attack coroutine has completed.
            TakeEnduranceDamage(target, caster, 3, true);
            yield return new U.WaitForSeconds(0.6f);
        }
    }
    
    /// <summary>
    /// Returns 1 for a qtePercentage at or below 0.9 and 2 above it; e.g. 0.9 gives 1 and 0.95
    /// gives 2.
    /// </summary>
    protected override int GetEnduranceDamage(UpdatedCombatChallengeEntity caster, UpdatedCombatChallengeEntity target)
    {
        if (qtePercentage <= 0.9f)
        {
            return 1;
        }
        return 2;
    }
}
