/*
 * Casts a magic burst on one target after a Burst tap QTE, and a FAILED result skips straight to
 * finishing the ability. Otherwise the caster faces the target, shows casting particles, spawns
 * the burst effect and plays its sound and animation. After a second it deals damage scaled by the
 * QTE result.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Random = UnityEngine.Random;

public class BurstLevelTwoAbility : Ability
{
    public GameObject BurstEffect;

    protected override IEnumerator CastChain(AbilityContext context)
    {
        // Reference to the caster and target in the context
        UpdatedCombatChallengeEntity caster = context.NewCaster;
        UpdatedCombatChallengeEntity target = context.NewGetTarget(0);

        // Start with the QTE, wait for it to be finished!
        QTESkill qte = QTEHandler.Instance.CreateQTE(target, 0, "Burst", null, 0, 2.0f);
        while (qte.IsRunning)
        {
            yield return new WaitForEndOfFrame();
        }

        if (qte.Result != QTEResult.FAILED)
        {
            // Compute the total damage to do
            int spellBonus = context.NewCaster.GetSpellBonus();
            int baseDamage =
                context.NewCaster.EntityStats.Intellect;

            int damage = (baseDamage) * 8 + spellBonus;

            Debug.Log("Burst damage 2: Spell Bonus: " + spellBonus +
                       " Base Damage: " + baseDamage);
            
            // Rotate character towards the target
            caster.LookAtPoint(target.transform.position);
            
            // Play the magic anim
			caster.DisplayCastingParticles();
            Destroy(GameObject.Instantiate(BurstEffect, caster.transform.position, caster.transform.rotation), 5);
            SoundManager.Instance.GetManager("SPELL").PlayClip("Tlob_Burst");


            caster.PlayAnimation("SpellBurst");
            caster.PlayIdleAnimation(true);
            yield return new WaitForSeconds(1f);

            // Deal the damage
            float potency = qte.Result == QTEResult.SUCCESS ? 1f : qte.SuccessPercentage - 0.1f;

            // Intellect 10 and spell bonus 20 give 100; a partial result with SuccessPercentage
            // 0.7 cuts potency to 0.6, giving 60.
            float finalDamage = (baseDamage * 8f + spellBonus) * potency;

            // The damage is passed to DoBaseAttack as a ratio of the caster's BaseDamage: 60
            // against 20 gives 3.
            float multiplier =
                (finalDamage /
                (float)caster.EntityStats.BaseDamage);

            yield return StartCoroutine(context.Challenge.DoBaseAttack(caster,
                target,
                false,
                false,
                DamageType.MAGIC,
                multiplier, false, true, true));

            // Hold for a while
            yield return new WaitForSeconds(0.5f);
        }

		// Runs on both paths, so a failed tap still ends the cast.
		Finish(context);
	}
}
