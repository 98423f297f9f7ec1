/*
 * Lowers enemy endurance through a talk QTE and stuns enemies whose endurance reaches zero. In the
 * named chapter scene, if the player holds the C2_Meat quest item and any enemy is a wolf, no QTE
 * runs: every enemy loses one endurance, the negotiation screen opens and the meat is used up.
 * Otherwise the caster uses Negotiate, or Empathy when it is the challenge's Tlob; these need a
 * humanoid or an animal target. If no such target exists, a message is shown and the ability
 * finishes. On full QTE success every matching enemy loses endurance, after the negotiation screen
 * closes in the Negotiate case.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NegotiateAbility : Ability
{
    /// <summary>
    /// Number of stun turns applied, and shown in the text, whenever an enemy's endurance drops to
    /// zero or below.
    /// </summary>
    public int stunTurns = 3;

    public override string QTE_ID
    {
        get
        {
            return "Negotiate";
        }
    }

    protected override IEnumerator CastChain(AbilityContext context)
    {
        UpdatedCombatChallengeEntity caster = context.NewCaster;
        IEnumerable<UpdatedCombatChallengeEntity> targets = context.Challenge.GetEntities(false, true);
        bool isWolfNegotiate = false;
        // Both the scene name and the quest item must match before the enemies are checked for a
        // wolf.
        if (Application.loadedLevelName == "Chapter2_Scene2-1_AdvMode" && InstancedMonoBehaviour<PlayerInventory>.Instance.HasQuestItem("C2_Meat"))
        {
            foreach (UpdatedCombatChallengeEntity target2 in targets)
            {
                if (target2.NameLocalizationId == "MonsterName_Wolf")
                {
                    isWolfNegotiate = true;
                    break;
                }
            }
        }
        if (!isWolfNegotiate)
        {
            string qteIdUsed = this.QTE_ID;
            // A reference comparison: only the challenge's own Tlob entity switches to Empathy.
            if (caster == context.Challenge.Tlob)
            {
                qteIdUsed = "Empathy";
            }
            // The first enemy that fits the mode; it serves as the QTE target and as proof that
            // the mode has any valid target.
            UpdatedCombatChallengeEntity validTarget = null;
            foreach (UpdatedCombatChallengeEntity entity in targets)
            {
                if ((entity.type == UpdatedCombatChallengeEntity.Type.Animal && qteIdUsed == "Empathy") || (entity.IsHumanoid() && qteIdUsed == "Negotiate"))
                {
                    validTarget = entity;
                    break;
                }
            }
            if (validTarget == null)
            {
                string localizedMessage = LocalizationData.GetIndexData("OptionsNoValid", 0);
                // The message is the "no valid" text, then the localized QTE name, then "!".
                localizedMessage = localizedMessage + LocalizationData.GetIndexData("QTE_" + qteIdUsed, 0) + "!";
                InstancedMonoBehaviour<InfoBox>.Instance.AddMessageToQueue(localizedMessage, false, 1f);
                yield return new WaitForSeconds(2.5f);
                this.Finish(context);
                yield break;
            }
            if (!QTEHandler.Instance.HasTutorialBeenShown(qteIdUsed))
            {
                QTESkill qte = QTEHandler.Instance.CreateQTETutorial(validTarget, 0, qteIdUsed, null, 0, 2f);
                while (!QTEHandler.Instance.TutorialWindow.hasBeenClosed)
                {
                    yield return new WaitForEndOfFrame();
                }
                yield return new WaitForSeconds(3f);
            }
            this.TryPlaySoundEffect(0);
            QTESkill qte2 = QTEHandler.Instance.CreateQTE(validTarget, 0, qteIdUsed, null, 0, 2f);
            while (qte2.IsRunning)
            {
                yield return new WaitForEndOfFrame();
            }
            // Only full SUCCESS has an effect here; partial and failed results deal no endurance
            // damage.
            if (qte2.Result == QTEResult.SUCCESS)
            {
                if (qteIdUsed == "Negotiate" && validTarget != null)
                {
                    context.Challenge.StartNegotiate();
                    while (InstancedMonoBehaviour<NegotiateSystem>.Instance.IsShown)
                    {
                        yield return new WaitForEndOfFrame();
                    }
                }
                foreach (UpdatedCombatChallengeEntity entity in targets)
                {
                    if ((entity.type == UpdatedCombatChallengeEntity.Type.Animal && qteIdUsed == "Empathy") || (entity.IsHumanoid() && qteIdUsed == "Negotiate"))
                    {
                        // The integer Random.Range excludes its upper bound, so this is always 1,
                        // and Empathy raises it to 2.
                        int targetEnduranceDamage = UnityEngine.Random.Range(1, 2);
                        if (qteIdUsed == "Empathy")
                        {
                            targetEnduranceDamage++;
                        }
                        entity.LoseEndurancePoint(targetEnduranceDamage, true);
                        entity.PlayDamageTakenAnimation(0);
                        // The check uses the endurance after the loss; an enemy at 1 that loses 2
                        // drops to -1 and is stunned.
                        if (entity.EntityStats.CurrentEndurance <= 0)
                        {
                            InstancedMonoBehaviour<DamageTextHandler>.Instance.DisplayText(entity, LocalizationData.GetData("Stunned") + " (" + this.stunTurns + ")", Color.green, 1f, false);
                            entity.UpdateStun(this.stunTurns, caster, true, default(Vector3));
                            entity.PlayIdleAnimation(true, false, 0.1f, false, PlayMode.StopSameLayer, QueueMode.CompleteOthers);
                        }
                        else
                        {
                            InstancedMonoBehaviour<DamageTextHandler>.Instance.DisplayText(entity, "Endurance -" + targetEnduranceDamage, Color.red, 1f, false);
                        }
                    }
                }
            }
            yield return new WaitForSeconds(1.5f);
        }
        else
        {
            // Every enemy loses one endurance here, not only the wolves.
            foreach (UpdatedCombatChallengeEntity entity in targets)
            {
                int targetEnduranceDamage = 1;
                entity.LoseEndurancePoint(targetEnduranceDamage, true);
                entity.PlayDamageTakenAnimation(0);
                if (entity.EntityStats.CurrentEndurance <= 0)
                {
                    InstancedMonoBehaviour<DamageTextHandler>.Instance.DisplayText(entity, LocalizationData.GetData("Stunned") + " (" + this.stunTurns + ")", Color.green, 1f, false);
                    entity.UpdateStun(this.stunTurns, caster, true, default(Vector3));
                    entity.PlayIdleAnimation(true, false, 0.1f, false, PlayMode.StopSameLayer, QueueMode.CompleteOthers);
                }
                else
                {
                    InstancedMonoBehaviour<DamageTextHandler>.Instance.DisplayText(entity, "Endurance -" + targetEnduranceDamage, Color.red, 1f, false);
                }
            }
            context.Challenge.StartNegotiate();
            while (InstancedMonoBehaviour<NegotiateSystem>.Instance.IsShown)
            {
                yield return new WaitForEndOfFrame();
            }
            // The meat is removed only after the negotiation screen closes.
            InstancedMonoBehaviour<PlayerInventory>.Instance.RemoveQuestItem("C2_Meat");
            yield return new WaitForSeconds(1.5f);
        }
        Finish(context);
        yield break;
    }
}
