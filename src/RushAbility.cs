/*
 * Boosts an entity by applying RushBuff with a value of the target's Speed × rushSpeedPercentage.
 * A caster not on the player team skips any QTE. It plays its rush animation and optional effect,
 * then picks a random entity from GetEntities(false, true) that is alive and not already rushed. A
 * player caster waits for a one-time tutorial, plays the animation and effect, then runs a QTE on
 * its chosen target, and any non-failed result applies the buff. Both paths read the multiplier
 * from levels[CurrentLevelIndex] when levels exist. The ability is refused while the caster itself
 * IsRushed.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

public class RushAbility : AbilityWithLevels
{
    public override string QTE_ID { get { return "Rush"; } }
    public override AbilityLevel[] Levels { get { return levels; } }
    /// <summary>
    /// Serialized per-level settings, indexed by CurrentLevelIndex and exposed to the base class
    /// through Levels.
    /// </summary>
    public RushAbilityLevel[] levels;
    /// <summary>
    /// Defaults used when no levels are configured; each cast overwrites them from the current
    /// level.
    /// </summary>
    float rushSpeedPercentage = 1.0f;
    int rushTurnsCount        = 1;

    /// <summary>
    /// Serializable, so entries can be edited in the inspector; rushSpeedPercentage is the Speed
    /// multiplier for that level.
    /// </summary>
    [System.Serializable]
    public class RushAbilityLevel : AbilityLevel
    {
        public float rushSpeedPercentage = 1.0f;
        public int turnsCount            = 1;
    }

    public override bool CanAICast(UpdatedCombatChallengeEntity caster)
    {
        if (caster.IsRushed)
        {
            return false;
        }
        return base.CanAICast(caster);
    }

    public override bool NewIsAvailable(UpdatedCombatChallengeEntity caster)
    {
        if (caster.IsRushed)
        {
            return false;
        }
        return base.NewIsAvailable(caster);
    }

    protected override IEnumerator CastChain(AbilityContext context)
    {
        UpdatedCombatChallengeEntity caster = context.NewCaster;

        IRushAbility rushObj = caster as IRushAbility;
        // The non-player branch has no QTE or tutorial, while the player branch below requires
        // both.
        if (!caster.OnPlayerTeam)
        {
            if (rushObj != null)
            {
                yield return StartCoroutine(rushObj.PlayRushAnimation(context));
            }

            // The 2 s wait applies only when the shared caster effect is configured.
            if (InstancedMonoBehaviour<AbilityData>.Instance.Rush_CasterEffect != null)
            {
                GameObject rushEffect = (GameObject)Instantiate(InstancedMonoBehaviour<AbilityData>.Instance.Rush_CasterEffect);
                rushEffect.transform.position = context.NewCaster.transform.position;
                Destroy(rushEffect, 2f);
                yield return new WaitForSeconds(2f);
            }

            // ToList makes a separate list, so the RemoveAt calls below never touch the
            // challenge's own collection.
            var aliveEnemies = context.Challenge.GetEntities(false, true).ToList();
            if (aliveEnemies != null && aliveEnemies.Count > 0)
            {
                if (Levels != null)
                {
                    rushSpeedPercentage = levels[CurrentLevelIndex].rushSpeedPercentage;
                    rushTurnsCount      = levels[CurrentLevelIndex].turnsCount;
                }

                UpdatedCombatChallengeEntity rushedEnemy = null;
                // Draws a random index, where Random.Range's upper bound is exclusive. An
                // ineligible entry is removed before the next draw, so the loop ends within Count
                // draws. For 3 entities with 2 already rushed, each rejected draw shrinks the list
                // until the eligible one is drawn. If every entry is rejected, rushedEnemy stays
                // null and no buff is applied.
                while (rushedEnemy == null && aliveEnemies.Count > 0)
                {
                    int index = Random.Range(0, aliveEnemies.Count);
                    if (aliveEnemies[index] != null && !aliveEnemies[index].IsRushed && aliveEnemies[index].IsAlive)
                    {
                        rushedEnemy = aliveEnemies[index];
                    }
                    else
                    {
                        aliveEnemies.RemoveAt(index);
                    }
                }

                if (rushedEnemy != null)
                {
                    // For example, Speed 20 × 1.0 passes 20 to the buff.
                    BaseBuff.ApplyBuff<RushBuff>(rushedEnemy, caster, rushedEnemy.EntityStats.Speed * rushSpeedPercentage);
                    TryPlaySoundEffect();
                }

                // This wait runs even when no eligible entity was found.
                yield return new WaitForSeconds(2f);
            }
        }
        else
        {
            UpdatedCombatChallengeEntity target = context.NewGetTarget(0);

            // The tutorial key is the literal "Rush", the same string QTE_ID returns.
            if (!InstancedMonoBehaviour<QTEHandler>.Instance.HasTutorialBeenShown("Rush"))
            {
                QTESkill qteTut = InstancedMonoBehaviour<QTEHandler>.Instance.CreateQTETutorial(target, 0, QTE_ID, null);
                while (!InstancedMonoBehaviour<QTEHandler>.Instance.TutorialWindow.hasBeenClosed)
                {
                    yield return new WaitForSeconds(Time.deltaTime);
                }
            }

            if (rushObj != null)
            {
                yield return StartCoroutine(rushObj.PlayRushAnimation(context));
            }
            TryPlaySoundEffect();

            if (InstancedMonoBehaviour<AbilityData>.Instance.Rush_CasterEffect != null)
            {
                // The effect lives 3 s but only 1 s is waited, so the QTE starts while the effect
                // is still visible.
                Destroy(Instantiate(InstancedMonoBehaviour<AbilityData>.Instance.Rush_CasterEffect, context.NewCaster.transform.position, context.NewCaster.transform.rotation), 3f);
                yield return new WaitForSeconds(1f);
            }

            QTESkill qte = InstancedMonoBehaviour<QTEHandler>.Instance.CreateQTE(target, 0, QTE_ID, null);
            while (qte.IsRunning)
            {
                yield return new WaitForEndOfFrame();
            }

            // Unlike Protect, any non-failed result grants the rush. The boost is read from the
            // current level, falling back to the field defaults when no levels are configured.
            if (qte.Result != QTEResult.FAILED && target != null)
            {
                if (Levels != null && Levels.Length > 0)
                {
                    rushSpeedPercentage = levels[CurrentLevelIndex].rushSpeedPercentage;
                    rushTurnsCount      = levels[CurrentLevelIndex].turnsCount;
                }
                // For example, target Speed 10 × 1.5 passes 15 to the buff.
                BaseBuff.ApplyBuff<RushBuff>(target, caster, target.EntityStats.Speed * rushSpeedPercentage);
                yield return new WaitForSeconds(2f);
            }
        }

        // Waits one frame before Finish, whichever branch ran.
        yield return null;
        Finish(context);
    }
}
