/*
 * Throws a smoke bomb that applies a SmokeBombAttackBuff to enemies, sized by the current level
 * and the QTE score. CastChain records the caster's position, shows the tutorial once and runs an
 * untargeted SmokeBomb QTE. On a non-failed result it plays the throw animations when the caster
 * implements ISmokeBombAbility, picks a landing point, runs ThrowBomb and jumps the caster back to
 * the recorded point. ThrowBomb flies a bomb from the caster's left hand to that point along a
 * curve, then plays the explosion sound and smoke effect and destroys the bomb. Finish is called
 * whether or not the QTE failed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using U = UnityEngine;

public class SmokeBombAbility : AbilityWithLevels
{
    public SmokeBombAbilityLevel[] levels;
    public U.AnimationCurve movementCurve;
    public U.GameObject bombPrefab;
    public U.GameObject smokeEffect;
    public U.AudioClip explosionSound;
    public float moveTime = 0.25f;
    public float explosionVolume = 1f;
    
    public override string QTE_ID
    {
        get
        {
            return "SmokeBomb";
        }
    }

    public override AbilityLevel[] Levels
    {
        get
        {
            return levels;
        }
    }
    
    protected override System.Collections.IEnumerator CastChain(AbilityContext context)
    {
        UpdatedCombatChallengeEntity caster = context.NewCaster;
        // Saved before any animation moves the caster, so the later JumpToPoint returns the caster
        // here after the throw.
        context.OriginPoint = caster.transform.position;
        if (!InstancedMonoBehaviour<QTEHandler>.Instance.HasTutorialBeenShown(QTE_ID))
        {
            QTESkill qteTut = InstancedMonoBehaviour<QTEHandler>.Instance.CreateQTETutorial(null, 0, QTE_ID, null, 0, 2f);
            while (!InstancedMonoBehaviour<QTEHandler>.Instance.TutorialWindow.hasBeenClosed)
            {
                yield return new U.WaitForSeconds(U.Time.deltaTime);
            }
            yield return new U.WaitForSeconds(1f);
        }
        ISmokeBombAbility thrower = caster as ISmokeBombAbility;
        QTESkill qte = InstancedMonoBehaviour<QTEHandler>.Instance.CreateQTE(null, 0, "SmokeBomb", null, 1, 3f);
        while (qte.IsRunning)
        {
            yield return new U.WaitForEndOfFrame();
        }
        if (qte.Result != QTEResult.FAILED)
        {
            if (thrower != null)
            {
                yield return StartCoroutine(thrower.PlayPreThrowAnimation(context));
                yield return StartCoroutine(thrower.PlayThrowAnimation(context));
            }
            U.Vector3 pos;
            // With exactly one living enemy, or in a level whose name contains that text, the bomb
            // aims at the first living enemy; otherwise it aims at the combat centre.
            if (context.Challenge.GetAliveEnemies(caster).Count == 1 || U.Application.loadedLevelName.Contains("Ch4_AdvMode_day"))
            {
                pos = context.Challenge.GetAliveEnemies(caster)[0].transform.position;
            }
            else
            {
                pos = context.Challenge.CombatCenterPosition;
            }
            yield return StartCoroutine(ThrowBomb(context, caster, pos));
            yield return StartCoroutine(caster.JumpToPoint(context.OriginPoint, 10f, 0f, true, ""));
            // The entities buffed below are fetched only after the throw and the jump back have
            // finished.
            IEnumerable<UpdatedCombatChallengeEntity> aliveEnemies = context.Challenge.GetEntities(false, true);
            int enduranceDamage = levels[this.CurrentLevelIndex].enduranceDamagePoints;
            float speedDamage = levels[this.CurrentLevelIndex].speedReductionPercentage;
            float potency = 0f;
            // SuccessPercentage is truncated to an int, so 1.0 to 1.99 gives 0.35, 2.x gives 0.75,
            // 3.x gives 1, and any other value such as 0.8 leaves potency at 0.
            switch ((int)qte.SuccessPercentage)
            {
                case 1:
                    potency = 0.35f;
                    break;
                case 2:
                    potency = 0.75f;
                    break;
                case 3:
                    potency = 1f;
                    break;
            }
            foreach (UpdatedCombatChallengeEntity enemy in aliveEnemies)
            {
                // Buff strength is the level's speed reduction times potency; e.g. the default 0.3
                // with potency 0.75 gives 0.225.
                BaseBuff.ApplyBuff<SmokeBombAttackBuff>(enemy, caster, speedDamage * potency);
            }
            yield return new U.WaitForSeconds(2f);
        }
        Finish(context);
        yield break;
    }
    
    private System.Collections.IEnumerator ThrowBomb(AbilityContext context, UpdatedCombatChallengeEntity caster, U.Vector3 targetPos)
    {
        // Each throw picks a random arc height, travel speed factor and pause before the
        // explosion.
        float height = U.Random.Range(0.8f, 1.5f);
        float speedPercent = U.Random.Range(2.95f, 3.3f);
        float waitTime = U.Random.Range(0.05f, 0.5f);
        U.GameObject bombObject = (U.GameObject) U.Object.Instantiate((U.Object)bombPrefab, U.Vector3.zero, U.Quaternion.identity);
        // A zeroed local transform under the left hand socket puts the bomb in the hand; its world
        // position there becomes the start point, and it is unparented so later hand motion does
        // not move it.
        bombObject.transform.parent = caster.LeftHandSocket.transform;
        bombObject.transform.localEulerAngles = U.Vector3.zero;
        bombObject.transform.localPosition = U.Vector3.zero;
        bombObject.transform.localScale = U.Vector3.one * 0.35f;
        U.Vector3 startPos = U.Vector3.zero;
        startPos = bombObject.transform.position;
        U.Vector3 endPoint = targetPos;
        // The landing point is scattered up to 0.7 units horizontally around the target position
        // and raised by 0.2.
        U.Vector2 offset = U.Random.insideUnitCircle * 0.7f;
        endPoint.x += offset.x;
        endPoint.z += offset.y;
        endPoint.y += 0.2f;
        bombObject.transform.parent = null;
        float movePercent = 0f;
        while (true)
        {
            // Progress per frame is deltaTime / moveTime * speedPercent; with moveTime 0.25 and
            // speedPercent 3.0 the whole flight takes about 0.083 seconds.
            movePercent += U.Time.deltaTime * (1f / moveTime) * speedPercent;
            if (movePercent >= 1f)
            {
                // Clamped so the last frame lands exactly on endPoint before the loop exits.
                movePercent = 1f;
            }
            bombObject.transform.position = U.Vector3.Lerp(startPos, endPoint, movePercent);
            // Horizontal position follows the straight lerp, while height is endPoint.y plus the
            // curve value at this progress times the random height, so movementCurve shapes the
            // arc.
            bombObject.transform.position = new U.Vector3(bombObject.transform.position.x, endPoint.y + movementCurve.Evaluate(movePercent) * height, bombObject.transform.position.z);
            if (movePercent >= 1f)
            {
                break;
            }
            yield return new U.WaitForEndOfFrame();
        }
        // Half of the random wait, so 0.025 to 0.25 seconds.
        yield return new U.WaitForSeconds(0.5f * waitTime);
        if (explosionSound != null)
        {
            InstancedMonoBehaviour<SoundManager>.Instance.GetManager("SPELL").PlayClip(explosionSound, SoundManager.EFFECT_SOUND * explosionVolume);
        }
        if (smokeEffect != null)
        {
            U.Quaternion rot = U.Quaternion.Euler(smokeEffect.transform.rotation.x, smokeEffect.transform.rotation.y, smokeEffect.transform.rotation.z);
            // Instantiate with no position copies the prefab's own position, so the prefab is
            // moved to the bomb first; the copy is destroyed after 3 seconds.
            smokeEffect.transform.position = bombObject.transform.position;
            U.Object.Destroy((U.Object) U.Object.Instantiate(smokeEffect), 3f);
        }
        U.Object.Destroy(bombObject);
    }

    [Serializable]
    public class SmokeBombAbilityLevel : AbilityLevel
    {
        public int enduranceDamagePoints = 1;
        /// <summary>
        /// Fraction passed to the buff before the QTE potency scales it.
        /// </summary>
        public float speedReductionPercentage = 0.3f;
    }
}
