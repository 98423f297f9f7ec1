/*
 * Runs a quest scene as a chain of combat challenges from Challenges, starting index 0 after one
 * frame and fading the black overlay out. Each end fades the overlay in and arms a one-shot
 * post-clear handler that advances CurrentLevel and starts the next challenge; a loss marks the
 * quest incomplete and loads ChapterSelectionMenu after two seconds. Past the last challenge the
 * quest counts as completed: the reward ChainProgress gives for the selected chapter and quest is
 * granted, level and inventory data are saved, and the chapter menu loads. EventTracker, cleared
 * in Awake, counts flees, item and potion use, and completions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;

using Quest;

public class QuestLevelScript : LevelScript
{
	public List<UpdatedCombatChallenge> Challenges;
	public int CurrentLevel;

	public UnityEngine.GameObject BlackOverlay;



    void Awake()
    {
        // Cleared before Start runs, so counts from an earlier scene do not carry into this quest.
        EventTracker.Clear();
    }

    IEnumerator Start()
    {
		// for some reason, when coming back from the editor, UI are misplaced for the first frame -- this wait fixes that.
		yield return null;

        QuestSelectionScreen.FromQuestScene = true;

        // Subscriptions are made after the one-frame wait, so events raised in the first frame are
        // not seen here.
        ChallengeObserver.Instance.Started += Instance_Started;
        ChallengeObserver.Instance.Ended += Instance_Ended;
        ChallengeObserver.Instance.ItemUsed += Instance_ItemUsed;

        BlackOverlay.FadeOut(null, 1);
        LoadLevelData();

        // Starts the first entry directly, whatever CurrentLevel holds; an empty list throws here.
        Challenges[0].StartChallenge();
    }

    void Instance_Ended(Challenge challenge, ChallengeOutcome challengeOutcome) 
    {
        UnityEngine.Debug.Log("Ended " + challenge);

        BlackOverlay.FadeIn(null, 1);
        // Subscribed afresh on each end and removed on its first call, so each end advances the
        // chain by one step.
        ChallengeObserver.Instance.EndedPostClearedScreen += Instance_EndedPostClearedScreen;

        if (challengeOutcome == ChallengeOutcome.PLAYER_FLEE)
        {
            EventTracker.Increment(EventType.EnemiesFled);
        }
        else if (challengeOutcome == ChallengeOutcome.PLAYER_LOSS)
        {
            QuestSelectionScreen.QuestCompleted = false;

            LAHelpers.ExecuteIn(2f, () =>
            {
                UnityEngine.Application.LoadLevel("ChapterSelectionMenu");
            });
        }
    }

    void Instance_EndedPostClearedScreen(Challenge challenge, ChallengeOutcome outcome) 
    {
        ChallengeObserver.Instance.EndedPostClearedScreen -= Instance_EndedPostClearedScreen;
        CurrentLevel++;

        // With three challenges, CurrentLevel values 1 and 2 start the next one; reaching 3 falls
        // to the completion branch.
        if (CurrentLevel < Challenges.Count)
        {
            BlackOverlay.FadeOut(null, 1);
            Challenges[CurrentLevel].StartChallenge();
        }
        else 
        {
            // Stepped back so CurrentLevel stays within the index range of Challenges.
            CurrentLevel--;

            EventTracker.Increment(EventType.QuestCompleted);
            QuestReward reward = ChainProgress.GetFromTracker(QuestSelectionScreen.SelectedChapter, QuestSelectionScreen.SelectedQuest);
            QuestSelectionScreen.RewardGiven = reward;

            // Item and equipment rewards go into the inventory and gem rewards give the currency;
            // an equipment ID the database does not know is logged and skipped.
            if (reward is QuestRewardItem) 
            {
                Item item = ((QuestRewardItem)reward).RewardedItem;
                if (item != null)
                    PlayerInventory.Instance.AddItem(item, 1);
            }
            else if(reward is QuestRewardEquipment)
            {
                string item = ((QuestRewardEquipment)reward).RewardedItem;
                ItemDatabase.ItemData itemData = LevelScript.ItemDatabase.Get(item);
                if (itemData == null) {
                    UnityEngine.Debug.LogError("Tried to give invalid equipment item for reward: " + item);
                } else {
                    PlayerInventory.Instance.EquipmentInventory.AddItemByID(item);
                }
            }
            else if(reward is QuestRewardGems)
            {
                Soomla.Store.StoreInventory.GiveItem("currency_gem", ((QuestRewardGems)reward).RewardedGems);
            }

            // GemsAwarded is given for every reward type, on top of any gem reward above.
            Soomla.Store.StoreInventory.GiveItem("currency_gem", reward.GemsAwarded);
            SaveLevelData();
            PlayerInventory.Instance.SaveLevelData();

            QuestSelectionScreen.QuestCompleted = true;
            UnityEngine.Application.LoadLevel("ChapterSelectionMenu");
        }
    }

    void Instance_Started(Challenge challenge, bool beforeInitialization)
    {
        UnityEngine.Debug.Log("started " + challenge);
    }

    void Instance_ItemUsed(Challenge challenge, Item item) 
    {
        UnityEngine.Debug.Log("Item used " + item);
        EventTracker.Increment(EventType.ItemsUsed);
        // Every item use counts once as ItemsUsed; items flagged IncreasesQuestItemUsedCount also
        // count as PotionsUsed.
        if (item.IncreasesQuestItemUsedCount)
            EventTracker.Increment(EventType.PotionsUsed);
    }
}
