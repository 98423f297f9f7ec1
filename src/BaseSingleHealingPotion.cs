/*
 * Base for potions that heal living targets by a share of their maximum health, both in combat and
 * from the inventory menu. In combat, CastChain plays the use animation, waits, heals every living
 * target in the context and reports WasUsed only if at least one target was alive. In the menu,
 * InventoryMenuCast raises a party member's hit points one per frame on its slot label and then
 * calls the finish callback. HealingAmount only fills the description; HealingPercent sets the
 * real heal.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// BaseSingleHealingPotion
/// </summary>
public abstract class BaseSingleHealingPotion : Item
{
    protected BaseSingleHealingPotion()
    {

    }

    public override string LocalizationNameId
    {
        get
        {
            return "Item_GreenPotion";
        }
    }

    /// <summary>
    /// Because this is not empty, Item.Description uses it: localization entry 1 of
    /// LocalizationNameId with HealingAmount filled in.
    /// </summary>
    public override string OverrideDescription
    {
        get
        {
            return string.Format(LocalizationData.GetIndexData(LocalizationNameId, 1), HealingAmount); ;
        }
    }

    public virtual int HealingAmount
    {
        get
        {
            return 0;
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
        // This passes for any health below full.
        return updatedCombatChallengeEntity.HealthInPercent < 1f;
    }

    public override IEnumerator CastChain(ItemAbility itemab, ItemAbilityContext itemAbilityContext)
    {
        bool used = false;
        UpdatedCombatChallengeEntity caster = itemAbilityContext.NewCaster;
        caster.PlayAnimation("UseItem", false, 0.1f, false, false, PlayMode.StopAll, QueueMode.CompleteOthers);
        // Targets are read only after this 0.9 second wait.
        yield return new WaitForSeconds(.9f);
        List<UpdatedCombatChallengeEntity> targets = itemAbilityContext.NewAllTargets();

        foreach (UpdatedCombatChallengeEntity target in targets)
        {
            if (target.IsAlive == false)
            {
                continue; //can not heal dead targets
            }

            used = true;
            UnityEngine.GameObject.Destroy(UnityEngine.GameObject.Instantiate(itemab.ParticleEffects[0], target.transform.position, Quaternion.identity), 5);
            // Example: MaxHealth 120 with HealingPercent 0.5 heals 60.
            int healingAmount = Mathf.RoundToInt(target.MaxHealth * HealingPercent);
            target.Challenge.HandleHeal(itemAbilityContext.NewCaster, target, healingAmount);
            SoundManager.PlaySound("SPELL", "potion", AudioInfoDatabase.GetItemData("HEALING_POTION_USED_BATTLE").GetSoundVolume());
        }

        caster.PlayIdleAnimation(true, true);

        // If every target was dead, WasUsed is false and the 2 second pause is skipped.
        if (used == true)
        {
            itemAbilityContext.WasUsed = true;
            yield return new WaitForSeconds(2f);
        }
        else
        {
            itemAbilityContext.WasUsed = false;
        } //nothing was targeted
    }

    public override IEnumerator InventoryMenuCast(InventoryPartyIcon partySlot, Action castFinished)
    {
        PlayerCharacter target = PlayerTeam.Instance.GetCharacter(partySlot.CharacterName);
        // The amount comes from the stored character's MaxHitpoints, not from the combat entity's
        // MaxHealth.
        int healingAmount = Mathf.RoundToInt(target.MaxHitpoints * this.HealingPercent);

        partySlot.HealthLabel.text = target.Hitpoints + "/" + target.MaxHitpoints;
        partySlot.HealthLabel.gameObject.SetActive(true);
        SoundManager.PlaySound("SPELL", "potion", AudioInfoDatabase.GetItemData("HEALING_POTION_USED_INVENTORY").GetSoundVolume());

        // Adds one hit point per frame, clamped, and stops at full. Example: 70 of 100 with
        // HealingPercent 0.5 plans 50 steps but stops after 30.
        for (int i = 0; i < healingAmount; i++)
        {
            target.Hitpoints = Mathf.Clamp(target.Hitpoints + 1, 0, target.MaxHitpoints);
            partySlot.HealthLabel.text = target.Hitpoints + "/" + target.MaxHitpoints;
            partySlot.HealthLabel.gameObject.SetActive(true);

            if (target.Hitpoints == target.MaxHitpoints)
            {
                break;
            }

            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForSeconds(.5f);

        // castFinished may be null; it runs after the half-second pause.
        if (null != castFinished)
        {
            castFinished();
        }
    }
}
