/*
 * Casts a charm on one target as a coroutine for the Mya entity type. After the one-time tutorial
 * it picks the attack clip by whether the axe is summoned and plays it briefly. It then nearly
 * freezes the clip while the Charm QTE runs on the target. A non-failed result plays the target's
 * stunned animation and any charm effects, then removes endurance points graded by the QTE success
 * percentage. If that drops the target's endurance to zero or below, the target is stunned for
 * stunTurns. The caster returns to idle and Finish is called either way.
 */
using U = UnityEngine;

public class SpellCharmMyaAbility : Ability
{
    public int enduranceDamage = 3;
    private int stunTurns = 2;
    
    public override string QTE_ID
    {
        get
        {
            return "Charm";
        }
    }
    
    protected override System.Collections.IEnumerator CastChain(AbilityContext context)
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
        UpdatedCombatChallengeEntity target = context.NewGetTarget(0);
        UpdatedCombatChallengeEntity caster = context.NewCaster;
        // A direct cast, so a caster that is not the Mya type throws InvalidCastException here.
        UpdatedCombatChallengeEntity_Mya myaEntity = (UpdatedCombatChallengeEntity_Mya)caster;
        string AttackName = string.Empty;
        if (myaEntity.HasAxeSummoned())
        {
            AttackName = "_1SpellCharm";
        }
        else
        {
            AttackName = "SpellCharm";
        }
        caster.LookAtPoint(target.transform.position);
        caster.PlayAnimation(AttackName, false, 0f, false, false, U.PlayMode.StopSameLayer, U.QueueMode.CompleteOthers);
        yield return new U.WaitForSeconds(0.2f);
        // After 0.2 seconds of play the clip is held at speed 0.05 until the QTE ends, then set
        // back to 1 after a further 0.3 seconds.
        caster.Animation[AttackName].speed = 0.05f;
        QTEResult tapResult = QTEResult.FAILED;
        bool charm = false;
        int speedDiff = target.EntityStats.Speed - caster.EntityStats.Speed;
        speedDiff = U.Mathf.Clamp(speedDiff, 0, 30);
        float speed = LAHelpers.RemapClamped(speedDiff, 0f, 25f, 1f, 5f);
        // The callback stores the result, which is read once the loop below sees the QTE stop
        // running.
        QTESkill qte = InstancedMonoBehaviour<QTEHandler>.Instance.CreateQTE(target, 0, "Charm", delegate (QTESkill id, QTEResult result)
        {
            tapResult = result;
        }, 1, 2f);
        while (qte.IsRunning)
        {
            yield return new U.WaitForEndOfFrame();
        }
        charm = tapResult != QTEResult.FAILED;
        yield return new U.WaitForSeconds(0.3f);
        caster.Animation[AttackName].speed = 1f;
        yield return new U.WaitForSeconds(1f);
        if (charm)
        {
            TryPlaySoundEffect(0);
            target.PlayBeingStunnedAnimation();
            bool waitForEffects = false;
            if (InstancedMonoBehaviour<AbilityData>.Instance.Charmed_CasterEffect != null)
            {
                // Both effects use this ability object's rotation, not the caster's, and each is
                // destroyed after 2 seconds.
                U.Object.Destroy(U.Object.Instantiate((U.Object)InstancedMonoBehaviour<AbilityData>.Instance.Charmed_CasterEffect, caster.Center.transform.position, base.transform.rotation), 2f);
                waitForEffects = true;
            }
            if (InstancedMonoBehaviour<AbilityData>.Instance.Charmed_TargetEffect != null)
            {
                U.Object.Destroy(U.Object.Instantiate((U.Object)InstancedMonoBehaviour<AbilityData>.Instance.Charmed_TargetEffect, target.Center.transform.position, base.transform.rotation), 2f);
                waitForEffects = true;
            }
            if (waitForEffects)
            {
                // The 3-second pause happens only if at least one effect was spawned.
                yield return new U.WaitForSeconds(3f);
            }
            int endurenceDamagePoints = enduranceDamage;
            // Endurance damage by tap result: at least 1.0 gives the full enduranceDamage, from
            // 0.6 up to 1 gives 2, and below 0.6 gives 1.
            float potency = qte.SuccessPercentage;
            if (potency >= 0.6f && potency < 1f)
            {
                endurenceDamagePoints = 2;
            }
            else if (potency < 0.6f)
            {
                endurenceDamagePoints = 1;
            }
            target.LoseEndurancePoint(endurenceDamagePoints, true);
            TryPlaySoundEffect(1);
            // Checked after the loss, so a target brought to zero or below by this charm is
            // stunned for stunTurns turns at its current position; otherwise the text shows the
            // points removed.
            if (target.EntityStats.CurrentEndurance <= 0)
            {
                InstancedMonoBehaviour<DamageTextHandler>.Instance.DisplayText(target, LocalizationData.GetData("Stunned") + " (" + stunTurns + ")", U.Color.green, 1f, false);
                target.UpdateStun(stunTurns, caster, true, target.transform.position);
                target.PlayIdleAnimation(true, false, 0.1f, false, U.PlayMode.StopSameLayer, U.QueueMode.CompleteOthers);
            }
            else
            {
                InstancedMonoBehaviour<DamageTextHandler>.Instance.DisplayText(target, "Endurance -" + endurenceDamagePoints, U.Color.green, 1f, false);
            }
        }
        yield return new U.WaitForSeconds(0.4f);
        caster.PlayIdleAnimation(true, false, 0.1f, false, U.PlayMode.StopSameLayer, U.QueueMode.CompleteOthers);
        yield return new U.WaitForSeconds(0.3f);
        Finish(context);
        yield break;
    }
}
