/*
 * Combat-only item that brings a fallen friendly entity back with a share of its maximum health
 * and resets its turn state. ExtraValidation and the DEAD targeting flag select dead allies, and
 * CastChain checks the target again when it runs. Subclasses supply HealingPercent; with the base
 * value of 0, an amount of 0 is passed to HandleRevive.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BaseRevivePotion : Item
{
    public override string CombatIconName
    {
        get
        {
            return "item_revive_potion_single";
        }
    }

    public override string InventoryIconName
    {
        get
        {
            return "potion_purple";
        }
    }

    public override string LocalizationNameId
    {
        get
        {
            return "Item_PurplePotion";
        }
    }

    public override bool CanBeUsedInInventory
    {
        get
        {
            return false;
        }
    }

    public override TargetingType TargetingType
    {
        get
        {
            return TargetingType.FRIENDLY | TargetingType.DEAD;
        }
    }

    public virtual float HealingPercent
    {
        get
        {
            return 0;
        }
    }

    public override bool ExtraValidation(ItemAbilityContext context, UpdatedCombatChallengeEntity updatedCombatChallengeEntity)
    {
        // Only dead entities pass, which matches the DEAD flag in TargetingType.
        return !updatedCombatChallengeEntity.IsAlive;
    }

    public override IEnumerator CastChain(ItemAbility itemab, ItemAbilityContext itemAbilityContext)
    {
        UpdatedCombatChallengeEntity target = itemAbilityContext.NewGetTarget(0);

        // The target may be alive again by the time the chain runs; in that case WasUsed is false
        // and no animation or effect plays.
        if (target.IsAlive)
        {
            itemAbilityContext.WasUsed = false;

            yield return null;
        }
        else
        {
            UpdatedCombatChallengeEntity caster = itemAbilityContext.NewCaster;
            caster.PlayAnimation("UseItem", false, 0.1f, false, false, PlayMode.StopAll, QueueMode.CompleteOthers);

            SoundManager.PlaySound("SPELL", "potion", AudioInfoDatabase.GetItemData("TEAM_HEALING_POTION_USED_INVENTORY").GetSoundVolume());
            // Spawns ParticleEffects[1] at the target and destroys the copy after 5 seconds.
            GameObject.Destroy(GameObject.Instantiate(itemab.ParticleEffects[1], target.transform.position, Quaternion.identity), 5);
            yield return new WaitForSeconds(.2f);
            caster.PlayIdleAnimation(true, true);
            // Example: MaxHealth 200 with HealingPercent 0.25 gives 50, which is also shown in
            // green through localization entry 2.
            int amount = Mathf.RoundToInt(target.MaxHealth * HealingPercent);
            target.Challenge.HandleRevive(itemAbilityContext.NewCaster, target, amount);
            string localization = LocalizationData.GetIndexData("Item_PurplePotion", 2);
            DamageTextHandler.Instance.DisplayText(target, string.Format(localization, amount), Color.green);
            // With the death clip's speed at 0 and its time at its length, the clip plays frozen
            // on its last frame before the idle animation starts.
            target.Animation["Death"].speed = 0f;
            target.Animation["Death"].time = target.Animation["Death"].length;
            target.Animation.Play("Death");
            // The revived entity gets one action and loses any defending state.
            target.ActionsLeft = 1;
            target.IsDefending = false;
            target.PlayIdleAnimation(true, false, .2f, true);
            target.ShowAura();

            yield return new WaitForSeconds(2f);
        }
    }
}
