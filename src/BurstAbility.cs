using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Random = UnityEngine.Random;

public class BurstAbility : AbilityWithLevels
{
    public override AbilityLevel[] Levels
    {
        get
        {
            return levels;
        }
    }

    public override string QTE_ID
    {
        get
        {
            return "Burst";
        }
    }
    public GameObject BurstEffect;
    public float damageMultiplier;

    public BurstAbilityLevel[] levels;

    protected override IEnumerator CastChain(AbilityContext context)
    {
        // Reference to the caster and target in the context
        UpdatedCombatChallengeEntity caster = context.NewCaster;
        UpdatedCombatChallengeEntity target = context.NewGetTarget(0);

        // Show the QTE tut if this is the first time shown
        if (!QTEHandler.Instance.HasTutorialBeenShown(QTE_ID))
        {
            QTESkill qteTut = QTEHandler.Instance.CreateQTETutorial(target, 0, QTE_ID, null, 0, 2f);
            // Wait for the player to close the QTE window
            while (!QTEHandler.Instance.TutorialWindow.hasBeenClosed)
            {
                // Waiting a frame's duration polls roughly once per frame until the tutorial
                // closes.
                yield return new WaitForSeconds(Time.deltaTime);
            }
            yield return new WaitForSeconds(1f);
        }

        
        QTESkill qte = QTEHandler.Instance.CreateQTE(target, 0, QTE_ID, null, 1, 2.0f);

        while (qte.IsRunning)
        {
            yield return new WaitForEndOfFrame();
        }

        // A failed tap casts nothing and only finishes.
        if (qte.Result != QTEResult.FAILED)
        {
            // Level data overrides the inspector damageMultiplier; CurrentLevelIndex must be
            // inside levels.
            if (levels != null && levels.Length > 0){
                damageMultiplier = levels[CurrentLevelIndex].damageMultiplier;
                Debug.Log("Used appropriate burst level data: " + CurrentLevelIndex);
            }
            
            // Rotate character towards the target
            caster.LookAtPoint(target.transform.position);
            
            // Play the magic anim
            caster.DisplayCastingParticles();
            // The effect instance is destroyed after 5 seconds.
            Destroy(GameObject.Instantiate(BurstEffect, caster.transform.position, caster.transform.rotation), 5);

            SoundManager.Instance.GetManager("SPELL").PlayClip("Tlob_Burst");
 

            // Compute the total damage to do
            int spellBonus = context.NewCaster.GetSpellBonus();
            int baseDamage =
                context.NewCaster.EntityStats.Intellect + context.NewCaster.EntityStats.BonusIntellect;

            // Partial success costs 10 points, e.g. SuccessPercentage 0.7 gives potency 0.6.
            float potency = qte.Result == QTEResult.SUCCESS ? 1f : qte.SuccessPercentage - 0.1f;

            float finalDamage = (baseDamage * damageMultiplier + spellBonus) * potency;
            
            // DoBaseAttack takes a multiplier of BaseDamage, so total damage is turned into a
            // ratio; BaseDamage of zero gives infinity or NaN.
            float multiplier =
                (finalDamage /
                (float)caster.EntityStats.BaseDamage);

		    Debug.Log("Burst damage: Spell Bonus: " + spellBonus +
			      " Total Damage: " + finalDamage);

            caster.PlayAnimation("SpellBurst");
            caster.PlayIdleAnimation(true);

            yield return new WaitForSeconds(1.5f);

            // Flagged before damage so the target's hit handling can react to a burst.
            target.sethitByBurst(true);

            // Deal the damage
            yield return StartCoroutine(context.Challenge.DoBaseAttack(caster,
                target,
                false,
                false,
                DamageType.MAGIC,
                multiplier, false, true, true));

            // Hold for a while
            yield return new WaitForSeconds(0.5f);
        }

		Finish(context);
	}

    /**
     * As part of the Burst Upgrade facility, we can change burst damage on a per level basis
     */
    [Serializable]
    public class BurstAbilityLevel : AbilityLevel
    {
        /// <summary>
        /// Default of 4 for each new level entry.
        /// </summary>
        public float damageMultiplier = 4f;
    }
}
