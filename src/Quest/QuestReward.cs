/*
 * Models what finishing a quest hands out: stars gained, chapter, quest and gems, plus a
 * type-specific prize and icon name. NewFromType picks the subclass from the definition's reward
 * type and passes the definition's extra info string, which each subclass reads differently. It is
 * a potion name for items, an item key for equipment, or a number for gems. Any other type falls
 * back to QuestRewardNone, which has no icon.
 */
using System;
using UnityEngine;
namespace Quest
{
    public abstract class QuestReward
    {
        public QuestReward(QuestProgress gained, int chapter, int quest, int gemsAwarded)
        {
            StarsGained = gained;
            Chapter = chapter;
            Quest = quest;
            GemsAwarded = gemsAwarded;
        }

        /// <summary>
        /// Holds only the star flags earned in the call that built the reward, not the quest's full
        /// stored progress.
        /// </summary>
        public QuestProgress StarsGained { get; protected set; }
        public int Chapter { get; protected set; }
        public int Quest { get; protected set; }
        /// <summary>
        /// The definition's GemReward as passed in. It is separate from
        /// QuestRewardGems.RewardedGems, which comes from the parsed info string.
        /// </summary>
        public int GemsAwarded { get; protected set; }

        public static QuestReward NewFromType(QuestRewardType type, QuestProgress starsGained, int chapter, int quest, int gemsAwarded, string additionalRewardInfo = "")
        {
            switch (type)
            {
                case (QuestRewardType.Potion):
                    return new QuestRewardItem(starsGained, chapter, quest, gemsAwarded, additionalRewardInfo);
                    
                case (QuestRewardType.Equipment):
                    return new QuestRewardEquipment(starsGained, chapter, quest, gemsAwarded, additionalRewardInfo);
             
                case (QuestRewardType.Gems):
                    return new QuestRewardGems(starsGained, chapter, quest, gemsAwarded, additionalRewardInfo);

                default:
                    // Any reward type without its own case, including None, gets an empty reward.
                    // The gem count is still kept.
                    return new QuestRewardNone(starsGained, chapter, quest, gemsAwarded);
            }
        }

        public abstract string IconName
        {
            get;
        }
    }

    public class QuestRewardNone : QuestReward
    {
        public QuestRewardNone(QuestProgress gained, int chapter, int quest, int gemsAwarded) : base (gained, chapter, quest, gemsAwarded)
        {

        }

        public override string IconName
        { 
            get
            {
                return string.Empty;
            }
        }
    }

    public class QuestRewardItem : QuestReward
    {
        public Item RewardedItem { get; private set; }

        public QuestRewardItem(QuestProgress gained, int chapter, int quest, int gemsAwarded, string additionalRewardInfo) : base(gained, chapter, quest, gemsAwarded)
        {
            try 
            {
                // Enum.Parse throws ArgumentException on a name that is not in PotionType, and on
                // an empty string. It throws ArgumentNullException, a subclass, on null. In each
                // case RewardedItem stays null and an error is logged.
                Item.PotionType type = (Item.PotionType)Enum.Parse(typeof(Item.PotionType), additionalRewardInfo);
                RewardedItem = Item.CreatePotion(type);
            }
            catch (ArgumentException)
            {
                Debug.LogError("Item type was not found in enum: " + additionalRewardInfo);
            }
        }

        public override string IconName
        {
            get 
            {
                // Shows no icon when the potion name failed to parse, because RewardedItem is then null.
                return RewardedItem != null ? RewardedItem.InventoryIconName : string.Empty;
            }
        }
    }

    public class QuestRewardEquipment : QuestReward
    {
        public string RewardedItem { get; private set; }

        public QuestRewardEquipment(QuestProgress gained, int chapter, int quest, int gemsAwarded, string item) : base(gained, chapter, quest, gemsAwarded)
        {
            RewardedItem = item;
        }

        public override string IconName
        {
            get
            {
                // Looks the item up again on every read of the icon name. The result depends only
                // on the item's equipment slot.
                ItemDatabase.ItemData itemData = LevelScript.ItemDatabase.Get(RewardedItem);
                switch (itemData.Slot)
                {
                case (EquipmentSlot.ACCESSORY):
                    return "icon_equip_accessory";
                        
                case (EquipmentSlot.ARMOR):
                    return "icon_equip_armor";

                case (EquipmentSlot.HELMET):
                    return "icon_equip_helmet";

                case (EquipmentSlot.JITTE):
                    return "icon_equip_weapon_nate";

                case (EquipmentSlot.STAFF):
                    return "icon_equip_weapon_tlob";

                case (EquipmentSlot.KERCHIEF_SLOT):
                    return "icon_equip_ixvanix";

                case (EquipmentSlot.KNUCKLES):
                    return "icon_equip_mya";
                    
                default:
                    // Any slot without its own case, such as one added later to EquipmentSlot,
                    // falls back to the empty-slot icon.
                    return "icon_equip_empty";
                }
            }
        }
    }

    public class QuestRewardGems : QuestReward
    {
        public int RewardedGems { get; private set; }

        public QuestRewardGems(QuestProgress gained, int chapter, int quest, int gemsAwarded, string amount) : base(gained, chapter, quest, gemsAwarded)
        {
            int parsed = 0;
            // Example: "250" gives 250 gems. "abc" or an empty string fails TryParse, which leaves
            // RewardedGems at its default 0 and logs an error.
            if (Int32.TryParse(amount, out parsed))
            {
                RewardedGems = parsed;
            }
            else
            {
                Debug.LogError("Additional reward info could not be parsed as a value: " + amount);
            }
        }

        public override string IconName
        {
            get
            {
                return "gems";
            }
        }
    }
}
