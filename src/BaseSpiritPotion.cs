/*
 * Combat-only potion that refills the shared spirit pool in PlayerInventory rather than any
 * entity's health. CastChain refuses when spirit is already full. Otherwise it plays the use
 * animation, shows ParticleEffects[3] on the first target and grants a share of MaxSpirit set by
 * SpiritPercent.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BaseSpiritPotion : Item
{
    public override bool CanBeUsedInInventory
    {
        get
        {
            return false;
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

    public override string LocalizationNameId
    {
        get
        {
            return "Item_YellowPotion";
        }
    }

    public override string CombatIconName
    {
        get
        {
            return "item_mp_potion_single";
        }
    }

    public override string InventoryIconName
    {
        get
        {
            return "potion_yellow";
        }
    }

    public override string OverrideDescription
    {
        get
        {
            // The description shows SpiritAmount, not the percentage that is actually granted.
            return string.Format(LocalizationData.GetIndexData(LocalizationNameId, 1), SpiritAmount);
        }
    }

    public virtual int SpiritAmount
    {
        get
        {
            return 0;
        }
    }

    public virtual float SpiritPercent
    {
        get
        {
            return 0;
        }
    }

    public override IEnumerator CastChain(ItemAbility itemab, ItemAbilityContext itemAbilityContext)
    {
        // The first target is used only to place the particle effect.
        UpdatedCombatChallengeEntity target = itemAbilityContext.NewGetTarget(0);

        // Full spirit ends the chain at once with WasUsed false, before any animation or sound.
        if (PlayerInventory.Instance.CurrentSpirit >= PlayerInventory.Instance.MaxSpirit)
        {
            itemAbilityContext.WasUsed = false;
            yield break;
        }

        UpdatedCombatChallengeEntity caster = itemAbilityContext.NewCaster;
        caster.PlayAnimation("UseItem", false, 0.1f, false, false, PlayMode.StopAll, QueueMode.CompleteOthers);
        yield return new WaitForSeconds(.9f);
        SoundManager.PlaySound("SPELL", "potion", AudioInfoDatabase.GetItemData("HEALING_POTION_USED_BATTLE").GetSoundVolume());
        GameObject.Destroy(GameObject.Instantiate(itemab.ParticleEffects[3], target.transform.position, Quaternion.identity), 5);
        itemAbilityContext.WasUsed = true;
        // Example: MaxSpirit 12 with SpiritPercent 0.75 grants 9.
        int NewSpiritAmount = Mathf.RoundToInt(PlayerInventory.Instance.MaxSpirit * SpiritPercent);
        PlayerInventory.Instance.GainSpirit(NewSpiritAmount);

        yield return new WaitForSeconds(.2f);
        caster.PlayIdleAnimation(true, true);

        yield return new WaitForSeconds(2f);
    }
}
