/*
 * A steal for a Mya caster. After a one-time tutorial she runs to the first target and plays a tap
 * QTE. Any result other than failure adds a random potion to the player inventory, equips it when
 * enough are held, plays the steal animation and queues a message. She then jumps back to her
 * starting point. For other casters the steal does nothing and the ability just finishes.
 */
using System;
using System.Collections;
using UnityEngine;

public class MyaStealAbility : AbilityWithLevels
{
    [Serializable]
    public class MyaStealAbilityLevel : AbilityLevel
    {
        [Tooltip("List should be in ascending order with least import potion set at zero index.")]
        public Item.PotionType[] stealPotionsOrderedList;
    }

    public MyaStealAbility.MyaStealAbilityLevel[] levels;

    /// <summary>
    /// Passed as the speed argument of the Steal QTE.
    /// </summary>
    public float tapCircleSpeed = 1f;

    public override string QTE_ID
    {
        get
        {
            return "Steal";
        }
    }

    public override AbilityLevel[] Levels
    {
        get
        {
            return this.levels;
        }
    }

    protected override IEnumerator CastChain(AbilityContext context)
    {
        if (!QTEHandler.Instance.HasTutorialBeenShown(this.QTE_ID))
        {
            QTESkill qte = QTEHandler.Instance.CreateQTETutorial(null, 0, this.QTE_ID, null, 0, 2f);
            // Unlike the other abilities here, this waits on the tutorial QTE's own flag.
            while (qte.IsShowingTutorial)
            {
                yield return new WaitForSeconds(Time.deltaTime);
            }
            yield return new WaitForSeconds(1f);
        }
        yield return StartCoroutine(Steal(context));
        yield return null;
        this.Finish(context);
        yield break;
    }

    private IEnumerator Steal(AbilityContext context)
    {
        UpdatedCombatChallengeEntity_Mya caster = context.NewCaster as UpdatedCombatChallengeEntity_Mya;
        if (caster != null)
        {
            // Saved before the run so the caster can jump back to it at the end.
            Vector3 origPos = caster.transform.position;
            yield return StartCoroutine(caster.RunTo(context.NewGetTarget(0).transform, 3f, 1f, true, string.Empty));
            QTESteal qte = (QTESteal)QTEHandler.Instance.CreateQTE(context.NewCaster, 0, "Steal", null, 1, this.tapCircleSpeed);
            while (qte.IsRunning)
            {
                yield return new WaitForEndOfFrame();
            }
            // Partial success counts as a steal, the same as full success.
            if (qte.Result != QTEResult.FAILED)
            {
                this.TryPlaySoundEffect(0);
                // The integer Random.Range excludes its upper bound, so each level picks from a
                // band of three consecutive potion type values; level index 1 gives values 3, 4 or
                // 5.
                Item.PotionType randType = (Item.PotionType)UnityEngine.Random.Range(this.CurrentLevelIndex * 3, this.CurrentLevelIndex * 3 + 3);
                Item item = Item.CreatePotion(randType);
                InstancedMonoBehaviour<PlayerInventory>.Instance.AddItem(item, 1, false);
                if (InstancedMonoBehaviour<PlayerInventory>.Instance.HasEnoughToEquip(item))
                {
                    InstancedMonoBehaviour<PlayerInventory>.Instance.TryEquipItem(item);
                }
                yield return StartCoroutine(caster.PlayStealAnimation());
                // The delegate captures the item so that the queued message can name the stolen
                // potion.
                LAHelpers.ExecuteIn(0f, delegate
                {
                    InstancedMonoBehaviour<InfoBox>.Instance.AddMessageToQueue(LocalizationData.GetIndexData("StealMessage", 0) + " [ffcc00]" + LocalizationData.GetIndexData(item.LocalizationNameId, 0), false, 1f);
                }, null);
            }
            yield return new WaitForSeconds(0.8f);
            // Returns the caster to origPos whether or not the steal succeeded.
            yield return StartCoroutine(caster.JumpToPoint(origPos, 6f, 0f, true, string.Empty));
        }
    }
}
