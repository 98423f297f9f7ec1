/*
 * A magic area attack that Nate can use while holding the crystal sword. After a one-time tutorial
 * and a QTE, any result other than failure plays the crystal animation, with a wave effect spawned
 * if one is set. Each enemy is then hit in turn with damage whose total multiplier is split evenly
 * among them and scaled by QTE potency. Last, the spawned wave is found by name and its animation
 * is played in reverse before the ability finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NateCrystalWaveAbility : Ability
{
    public GameObject crystalWaveEffect;

    public Transform transformEffect;

    private float damageMultiplier = 6f;

    public override string QTE_ID
    {
        get
        {
            return "CrystalWave";
        }
    }

    public override bool NewIsAvailable(UpdatedCombatChallengeEntity caster)
    {
        UpdatedCombatChallengeEntity_Nate updatedCombatChallengeEntity_Nate = caster as UpdatedCombatChallengeEntity_Nate;
        return updatedCombatChallengeEntity_Nate && updatedCombatChallengeEntity_Nate.WeaponState == NateWeaponState.CRYSTAL_SWORD;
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
        // The opposing side; the crystal barrier passes true instead to get its own party.
        IEnumerable<UpdatedCombatChallengeEntity> targets = context.Challenge.GetEntities(false, true);
        UpdatedCombatChallengeEntity_Nate nate = (UpdatedCombatChallengeEntity_Nate)context.NewCaster;
        QTESkill qte2 = QTEHandler.Instance.CreateQTE(null, 0, this.QTE_ID, null, 0, 2f);
        while (qte2.IsRunning)
        {
            yield return new WaitForEndOfFrame();
        }
        if (qte2.Result != QTEResult.FAILED)
        {
            TryPlaySoundEffect(0);
            // With an effect the animation runs alongside and the wave spawns 0.8 s in, living 3.1
            // s; without an effect the ability waits for the whole animation.
            if (crystalWaveEffect != null)
            {
                StartCoroutine(nate.PlayCrystalAnimation());
                yield return new WaitForSeconds(0.8f);
                UnityEngine.Object obj = UnityEngine.Object.Instantiate(this.crystalWaveEffect, context.NewCaster.transform.position, context.NewCaster.transform.rotation);
                UnityEngine.Object.Destroy(obj, 3.1f);
                yield return new WaitForSeconds(0.2f);
            }
            else
            {
                yield return StartCoroutine(nate.PlayCrystalAnimation());
                yield return new WaitForSeconds(0.6f);
            }
            float potency = (qte2.Result == QTEResult.SUCCESS) ? 1f : qte2.SuccessPercentage;
            // The enemies are counted first because the count divides the damage multiplier.
            int enemyCount = 0;
            foreach (UpdatedCombatChallengeEntity _ in targets)
            {
                enemyCount++;
            }
            foreach (UpdatedCombatChallengeEntity target in targets)
            {
                // With multiplier 6, three enemies and potency 0.5, each enemy gets a 1.0
                // multiplier; the attack passes false for both hit and crit.
                yield return StartCoroutine(context.Challenge.DoBaseAttack(context.NewCaster, target, false, false, DamageType.MAGIC, this.damageMultiplier / (float)enemyCount * potency, false, false, true, false, string.Empty, string.Empty, default(Color), false));
            }
            yield return new WaitForSeconds(0.7f);
            nate.PlayIdleAnimation(true, false, 0.1f, false, PlayMode.StopSameLayer, QueueMode.CompleteOthers);
            yield return new WaitForSeconds(1.7f);
            // Found by Unity's clone name; it exists only if the 3.1 s lifetime has not run out,
            // and at least 2.6 s pass after spawning before this lookup.
            GameObject crystal = GameObject.Find("crystalWave(Clone)");
            if (crystal != null)
            {
                Animation anim = crystal.GetComponent<Animation>();
                string animName = anim.clip.name;
                // Setting speed to -1 and time to the clip's end plays the wave backwards to its
                // start.
                anim[animName].speed = -1f;
                anim[animName].time = anim[animName].length;
                anim.Play(animName);
                yield return new WaitForSeconds(0.6f);
            }
        }
        Finish(context);
        yield break;
    }
}
