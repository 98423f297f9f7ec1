/*
 * Casts silence on one target as a coroutine, reading per-level settings from the levels array by
 * CurrentLevelIndex. After the one-time tutorial it runs the Silence QTE on the target. Only a
 * result equal to SUCCESS spawns the optional caster effect and silences the target for the
 * current level's turn count. A null target or a null or empty levels array logs an error instead,
 * and Finish is called in every path after a one-frame yield.
 */
using System;
using U = UnityEngine;

public class SilenceAbility : AbilityWithLevels
{
    public SilenceAbilityLevel[] levels;
    
    public override string QTE_ID
    {
        get
        {
            return "Silence";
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
        // Checked before the QTE so the levels[CurrentLevelIndex] read below has an array to
        // index.
        if (target != null && levels != null && levels.Length > 0)
        {
            QTESkill qte = InstancedMonoBehaviour<QTEHandler>.Instance.CreateQTE(target, 0, QTE_ID, null, 1, 2f);
            while (qte.IsRunning)
            {
                yield return new U.WaitForEndOfFrame();
            }
            if (qte.Result == QTEResult.SUCCESS)
            {
                if (InstancedMonoBehaviour<AbilityData>.Instance.Silence_CasterEffect != null)
                {
                    U.Object.Destroy(U.Object.Instantiate((U.Object)InstancedMonoBehaviour<AbilityData>.Instance.Silence_CasterEffect, context.NewCaster.Center.transform.position, ((U.Component) context.NewCaster).transform.rotation), 2f);
                    // The one-second wait happens only when the effect exists, so without it the
                    // silence is applied at once.
                    yield return new U.WaitForSeconds(1f);
                }
                target.ActivateSilence(levels[CurrentLevelIndex].silencedTurnsCount, true);
            }
        }
        else
        {
            U.Debug.LogError("Error executing silence ability. Check levels or target.. somethings was null!");
        }
        yield return null;
        Finish(context);
    }

    [Serializable]
    public class SilenceAbilityLevel : AbilityLevel
    {
        /// <summary>
        /// Turns passed to ActivateSilence for this level; defaults to 1.
        /// </summary>
        public int silencedTurnsCount = 1;
    }
}
