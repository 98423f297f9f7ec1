/*
 * Heals a player-team ally with a timed star QTE. The target falls back to the caster when missing
 * or dead, and the cast ends early for targets off the player team. A caster without AI may first
 * see a one-time tutorial, then plays a three-second QTE whose callback stores the result and the
 * share of stars pressed. AI casters skip the QTE and heal at full potency. The AI helpers pick
 * the living ally with the lowest health percentage and cast only when it is below 80 percent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class HealAbility : Ability
{
    public GameObject HealParticles;

    public override string QTE_ID
    {
        get
        {
            return "Heal";
        }
    }

    protected override IEnumerator CastChain(AbilityContext context)
    {
        var caster = context.NewCaster;
        var target = context.NewGetTarget(0);
        // The first living enemy is looked up so the caster can face it again once the heal is
        // done.
        var enemy = context.Challenge.GetAliveEnemies(caster)[0];

        if (target == null || !target.IsAlive)
        {
            target = caster;
        }


        // Finishes without healing when the target is not on the player team.
        if (!target.OnPlayerTeam)
        {
            Finish(context);
            yield break;
        }

        // Runs only for a caster without AI while the heal tutorial is unshown; the loop waits
        // until its window is closed.
        if (!InstancedMonoBehaviour<QTEHandler>.Instance.HasTutorialBeenShown(QTE_ID) && caster.CombatChallengeAI == null)
        {
            QTESkill qteTut = InstancedMonoBehaviour<QTEHandler>.Instance.CreateQTETutorial(aimTarget: null, priority: 0, name: QTE_ID, newFinished: null, heroNumber: 0, time: 2f);
            while (!InstancedMonoBehaviour<QTEHandler>.Instance.TutorialWindow.hasBeenClosed)
            {
                yield return new WaitForSeconds(Time.deltaTime);
            }

            yield return new WaitForSeconds(1f);
        }
        caster.LookAtPointSmooth(target.transform.position);
        yield return new WaitForSeconds(0.2f);

        // These defaults give a full-strength heal whenever no QTE is run.
        QTEResult qteResult = QTEResult.SUCCESS;
        float starsPressedPercentage = 1;
        if (caster.OnPlayerTeam && caster.CombatChallengeAI == null)
        {
            float timeForQTE = 3f;
            var healingDots = InstancedMonoBehaviour<QTEHandler>.Instance.CreateQTE(aimTarget: target, priority: 0, name: "Heal", newFinished: delegate (QTESkill skill, QTEResult result)
            {
                starsPressedPercentage = skill.SuccessPercentage;
                qteResult = result;
            }, heroNumber: 0, time: timeForQTE);
            yield return new WaitForSeconds(timeForQTE);
        }

        if (qteResult != QTEResult.FAILED)
        {
            UnityEngine.Object instantiate = UnityEngine.Object.Instantiate((UnityEngine.Object)this.HealParticles, target.transform.position, Quaternion.identity);
            InstancedMonoBehaviour<SoundManager>.Instance.GetManager("SPELL").PlayClip("tlob_Heal");
            UnityEngine.Object.DestroyObject(instantiate, 5f);
            caster.PlayAnimation("SpellCure", false, 0.1f, false, false, PlayMode.StopSameLayer, QueueMode.PlayNow);
            caster.PlayIdleAnimation(true, true);
            yield return new WaitForSeconds(0.5f);

            // Success gives potency 1, so Intellect 20 heals 100; any other non-failed result uses
            // the pressed share minus 0.1, e.g. 70 percent of stars gives about 0.6.
            var potency = qteResult == QTEResult.SUCCESS ? 1f : starsPressedPercentage - 0.1f;

            int baseHeal = (int)(context.NewCaster.EntityStats.Intellect * 5 * potency);
            context.Challenge.HandleHeal(caster, target, baseHeal);
            yield return new WaitForSeconds(1.5f);
        }
        caster.LookAtPoint(enemy.transform.position);
        yield return null;

        Finish(context);
    }

    public override bool CanAICast(UpdatedCombatChallengeEntity caster)
    {
        var allAlive = caster.Challenge.GetAliveAllies(caster);
        if (allAlive.Count > 0)
        {
            // Sorting ascending by health percentage puts the most hurt ally first; only that ally
            // is checked against 0.8.
            allAlive.Sort((a, b) => { return a.HealthInPercent.CompareTo(b.HealthInPercent); });

            if (allAlive[0].HealthInPercent < 0.8f)
            {
                return true;
            }
        }
        return false;
    }

    public override bool AddAITargets(AbilityContext context)
    {
        var allAlive = context.Challenge.GetAliveAllies(context.NewCaster);
        if (allAlive.Count > 0)
        {
            // Same ordering as CanAICast, so the AI targets the ally whose health triggered the
            // cast.
            allAlive.Sort((a, b) => { return a.HealthInPercent.CompareTo(b.HealthInPercent); });
            context.AddNewTarget(allAlive[0]);
            return true;
        }
        return false;
    }
}
