/*
 * Base for potions that heal every living ally of the caster, both in combat and from the
 * inventory menu. ExtraValidation passes when any living ally of the candidate is below full
 * health. CastChain heals each living ally in turn. InventoryMenuCast walks every party slot,
 * fills each character's hit points in steps that shrink as the remainder falls, and then calls
 * the finish callback. HealingPercent sets the heal on both paths.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class BaseTeamHealingPotion : Item
{
    protected BaseTeamHealingPotion()
    {

    }

    public override string LocalizationNameId
    {
        get
        {
            return "Item_GreenPotionM";
        }
    }

    public override bool CanBeUsedInInventory
    {
        get
        {
            return true;
        }
    }

    public override int TargetCount
    {
        get
        {
            // TargetCount 0 makes Item.UsedOnSelected true.
            return 0;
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
        // One returned ally below full health is enough; an empty list fails.
        List<UpdatedCombatChallengeEntity> chal = context.Challenge.GetAliveAllies(updatedCombatChallengeEntity);

        foreach(UpdatedCombatChallengeEntity e in chal)
        {
            if(e.HealthInPercent < 1f)
            {
                return true;
            }
        }

        return false;
    }

    public override IEnumerator CastChain(ItemAbility itemab, ItemAbilityContext itemAbilityContext)
    {
        // Allies are gathered before the 0.9 second wait, so the IsAlive check below skips any
        // that fell in the meantime.
        List<UpdatedCombatChallengeEntity> updatedCombatChallengeEntities = itemAbilityContext.Challenge.GetAliveAllies(itemAbilityContext.NewCaster);

        bool used = true;
        itemAbilityContext.NewCaster.PlayAnimation("UseItem", false, 0.1f, false, false, PlayMode.StopAll, QueueMode.CompleteOthers);
        yield return new WaitForSeconds(.9f);
        foreach (UpdatedCombatChallengeEntity target in updatedCombatChallengeEntities)
        {
            if (target.IsAlive == false)
            {
                continue;
            }

            used = true;
            // Each ally's heal waits 0.2 seconds first, so the effects appear one after another.
            yield return new WaitForSeconds(.2f);
            GameObject.Destroy(GameObject.Instantiate(itemab.ParticleEffects[0], target.transform.position, Quaternion.identity), 5);
            // Example: MaxHealth 80 with HealingPercent 0.75 heals 60.
            int healingAmount = Mathf.RoundToInt(target.MaxHealth * HealingPercent);
            target.Challenge.HandleHeal(itemAbilityContext.NewCaster, target, healingAmount);
            SoundManager.PlaySound("SPELL", "potion", AudioInfoDatabase.GetItemData("TEAM_HEALING_POTION_USED_INVENTORY").GetSoundVolume());
        }

        itemAbilityContext.NewCaster.PlayIdleAnimation(true, true);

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

    public override IEnumerator InventoryMenuCast(InventoryPartyIcon partySlot, System.Action castFinished)
    {
        SoundManager.PlaySound("SPELL", "potion", AudioInfoDatabase.GetItemData("HEALING_POTION_USED_INVENTORY").GetSoundVolume());
        for (int i = 0; i < InventoryMenuScreen.Instance.PartySlots.Count; i++)
        {
            InventoryPartyIcon icon = InventoryMenuScreen.Instance.PartySlots[i];
            // Slots that are null or have an empty CharacterName are skipped.
            if (null != icon && icon.CharacterName.Length > 0)
            {
                PlayerCharacter target = PlayerTeam.Instance.GetCharacter(icon.CharacterName);
                // Each character's heal is HealingPercent of that character's own MaxHitpoints.
                int healingAmount = Mathf.RoundToInt(target.MaxHitpoints * this.HealingPercent);
                icon.HealthLabel.text = target.Hitpoints + "/" + target.MaxHitpoints;
                icon.HealthLabel.gameObject.SetActive(true);

                // The step size drops as the remainder falls: 5 while more than 10 is left, 2
                // while more than 5 is left, else 1. Healing 23 goes 5, 5, 5, 2, 2, 1, 1, 1, 1.
                for (int h = 0; h < healingAmount; )
                {
                    int healAmount = 1;
                    if(healingAmount - h > 10)
                    {
                        healAmount = 5;
                    }
                    else if (healingAmount - h > 5)
                    {
                        healAmount = 2;
                    }

                    target.Hitpoints = Mathf.Clamp(target.Hitpoints + healAmount, 0, target.MaxHitpoints);
                    icon.HealthLabel.text = target.Hitpoints + "/" + target.MaxHitpoints;
                    icon.HealthLabel.gameObject.SetActive(true);

                    h += healAmount;
                    // Reaching MaxHitpoints ends this character at once and moves on to the next
                    // slot without waiting a frame.
                    if (target.Hitpoints == target.MaxHitpoints)
                    {
                        break;
                    }

                    yield return new WaitForEndOfFrame();
                }
                
            }
        }

        // castFinished may be null; it runs after the half-second pause.
        yield return new WaitForSeconds(.5f);

        if (null != castFinished)
        {
            castFinished();
        }
    }
}
