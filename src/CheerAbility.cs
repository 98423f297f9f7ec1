using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Random = UnityEngine.Random;

public class CheerAbility : Ability
{
    public override string QTE_ID
    {
        get
        {
            return "Cheer";
        }
    }

    public int Duration = 3;

    public GameObject CheerReceiveParticles;

    protected override IEnumerator CastChain(AbilityContext context)
    {
        // Reference to the caster and target in the context
        UpdatedCombatChallengeEntity caster = context.NewCaster;
        UpdatedCombatChallengeEntity target = context.NewGetTarget(0);

        yield return new WaitForSeconds(0.2f);

        // Show the QTE tut if this is the first time shown
        if (!QTEHandler.Instance.HasTutorialBeenShown(QTE_ID))
        {
            // Tutorial is given no target, unlike the challenge QTE below.
            QTESkill qteTut = QTEHandler.Instance.CreateQTETutorial(null, 0, QTE_ID, null, 0, 2f);
            // Wait for the player to close the QTE window
            while (!QTEHandler.Instance.TutorialWindow.hasBeenClosed)
            {
                yield return new WaitForSeconds(Time.deltaTime);
            }
            yield return new WaitForSeconds(1f);
        }

        // Start with the QTE, wait for it to be finished!
        QTESkill qte = QTEHandler.Instance.CreateQTE(target, 0, QTE_ID, null, 0, 2.0f);
        // The buff applies whatever the result; the success percentage scales it instead of gating
        // it.
        while (qte.IsRunning)
        {
            yield return new WaitForEndOfFrame();
        }

        // The as cast gives null for any non-Nate caster, so HasSwordSummoned would throw; this
        // ability assumes a Nate caster.
        UpdatedCombatChallengeEntity_Nate nateEntity = caster as UpdatedCombatChallengeEntity_Nate;

        // Play the casting anim
        float timeToWait;
        if (nateEntity.HasSwordSummoned())
        {
            caster.PlayAnimation("_1SpellCheer", false, 0.1f);
            timeToWait = 0.35f;
        }
        else
        {
            caster.PlayAnimation("SpellCheer", false, 0.1f);
            timeToWait = 0.35f;
        }
        SoundManager.Instance.GetManager("SPELL").PlayClip("nate_cheer");

        yield return new WaitForSeconds(timeToWait);
        caster.PlayIdleAnimation(true, true, 0.1f, true);

        // Apply the gaining buff
        bool appliedNew;
        // Strength is passed as qte.SuccessPercentage; appliedNew is set but not used here.
        NateCheerBuff buff = NateCheerBuff.ApplyBuff<NateCheerBuff>(target, caster, out appliedNew, qte.SuccessPercentage);

        GameObject instantiate = (GameObject)UnityEngine.Object.Instantiate(CheerReceiveParticles, target.transform.position, Quaternion.identity);
        // The particles are destroyed after 5 seconds.
        UnityEngine.Object.DestroyObject(instantiate, 5f);

        // Hold for a while
        yield return new WaitForSeconds(1f);

		Finish(context);
	}
}
