/*
 * Casts a shield on a target as a coroutine. It first shows the MagicShield QTE tutorial if it has
 * not been shown, then runs the QTE on the target and waits until the QTE stops running. On any
 * result other than FAILED, it plays the caster's shield animation and applies a TlobShieldBuff
 * using the QTE success percentage. It also spawns the shield particle at the target and hands the
 * particle's GooShieldScript to the buff. Finish is called whether or not the QTE failed.
 */
using U = UnityEngine;

public class ShieldAbility : Ability
{
    public U.GameObject ShieldParticle;
    
    public override string QTE_ID
    {
        get
        {
            return "MagicShield";
        }
    }

    protected override System.Collections.IEnumerator CastChain(AbilityContext context)
    {
        UpdatedCombatChallengeEntity caster = context.NewCaster;
        UpdatedCombatChallengeEntity target = context.NewGetTarget(0);
        if (!InstancedMonoBehaviour<QTEHandler>.Instance.HasTutorialBeenShown(QTE_ID))
        {
            QTESkill qteTut = InstancedMonoBehaviour<QTEHandler>.Instance.CreateQTETutorial(target, 0, QTE_ID, null, 0, 2f);
            // Polls each frame until the tutorial window is closed, then pauses one more second
            // before the real QTE starts.
            while (!InstancedMonoBehaviour<QTEHandler>.Instance.TutorialWindow.hasBeenClosed)
            {
                yield return new U.WaitForSeconds(U.Time.deltaTime);
            }
            yield return new U.WaitForSeconds(1f);
        }
        caster.LookAtPoint(target.transform.position);
        caster.DisplayCastingParticles();
        QTESkill qte = InstancedMonoBehaviour<QTEHandler>.Instance.CreateQTE(target, 0, QTE_ID, null, 0, 2f);
        while (qte.IsRunning)
        {
            yield return new U.WaitForEndOfFrame();
        }
        if (qte.Result != QTEResult.FAILED)
        {
            caster.PlayAnimation("SpellShield", false, 0.05f, false, false, U.PlayMode.StopSameLayer, U.QueueMode.CompleteOthers);
            yield return new U.WaitForSeconds(1.5f);
            TryPlaySoundEffect(0);
            bool appliedNew = true;
            TlobShieldBuff tlobShieldBuff = BaseBuff.ApplyBuff<TlobShieldBuff>(target, caster, qte.SuccessPercentage);
            if (appliedNew)
            {
                U.Quaternion rot = U.Quaternion.Euler(0f, target.transform.rotation.y, 0f);
                U.GameObject instantiate = (U.GameObject)U.Object.Instantiate(ShieldParticle, target.transform.position, rot);
                // Stores the spawned particle's script on the buff just applied.
                tlobShieldBuff.ShieldParticle = instantiate.GetComponent<GooShieldScript>();
                // Turns the spawned particle so its forward points from the target toward
                // CombatCenterPosition.
                instantiate.transform.forward = (context.Challenge.CombatCenterPosition - target.transform.position).normalized;
            }
            caster.PlayIdleAnimation(true, true, 0f, false, U.PlayMode.StopSameLayer, U.QueueMode.CompleteOthers);
            yield return new U.WaitForSeconds(1f);
        }
        Finish(context);
    }
}
