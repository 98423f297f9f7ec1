// The side quests job: quest (1,0) is picked on the chapter selection's quest screen, its fight is won, and the
// quest's stars, the next quest and the reward are counted.
using System.Linq;
using Play;
using Quest;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class QuestTests : GameTest
	{
		static readonly string[] Unlocked = { "pref ChapterQuestProgress_1_0 1", "pref TutoQuest 1", "wait 0.5" };

		[Fact]
		public void WinningTheQuestFightGivesThreeStarsUnlocksTheNextQuestAndTheGems()
		{
			Play("ChapterSelectionMenu", InputFile("quests.txt"));
			Assert.True(Logged("[engine] Loaded scene Quest_1_0"));
			Assert.Equal("ChapterSelectionMenu", Application.loadedLevelName);
			Assert.Equal(QuestProgress.Unlocked | QuestProgress.Star0 | QuestProgress.Star1 | QuestProgress.Star2, ChainProgress.GetProgress(1, 0));
			Assert.True(ChainProgress.IsUnlocked(1, 1));
			Assert.Equal(8 + 25 + 10, Soomla.Store.StoreInventory.GetItemBalance("currency_gem"));   // the fight's, the reward's, the quest's
			Assert.Equal("10 Gems", InputScript.Find("RewardBox/GemsRewarded").GetComponent<UILabel>().text);
			Assert.True(InputScript.Find("QuestSelectionScreen/QuestSuccess").activeSelf);
		}

		[Fact]
		public void OpeningAndWinningQuestsKeepTheStarsStoredForThem()
		{
			// chapter two replayed: its last panel opens quest (2,0) again; back at the chapter selection, quest (1,0) is won
			Play("Chapter2_Scene6", new[] { "pref ChapterQuestProgress_2_0 3", "pref ChapterQuestProgress_1_1 3", "wait 1", "tap", "wait 1.5", "tap", "wait 1" }.Concat(InputFile("quests.txt")).ToArray());
			Assert.Equal(QuestProgress.Unlocked | QuestProgress.Star0, ChainProgress.GetProgress(2, 0));
			Assert.Equal(QuestProgress.Unlocked | QuestProgress.Star0 | QuestProgress.Star1 | QuestProgress.Star2, ChainProgress.GetProgress(1, 0));
			Assert.Equal(QuestProgress.Unlocked | QuestProgress.Star0, ChainProgress.GetProgress(1, 1));
		}

		[Fact]
		public void ALockedQuestCannotBeSelected()
		{
			Play("ChapterSelectionMenu", Unlocked.Concat(new[] { "click Quest1_1/Sprite", "wait 0.5" }).ToArray());
			Assert.Equal(-1, QuestSelectionScreen.SelectedQuest);
			Assert.False(Object.FindObjectOfType<QuestSelectionScreen>().QuestStartButton.gameObject.activeSelf);
		}

		[Fact]
		public void StarsAddUpOverPlaysAndTheRewardComesOnceWithAnUnparsedGemTextGivingNone()
		{
			Play("ChapterSelectionMenu", Unlocked);
			QuestDefinition.Get(1, 0).RewardAdditionalInfo = "lots";

			Won(deaths: 1);
			Assert.IsType<QuestRewardNone>(ChainProgress.GetFromTracker(1, 0));   // two stars: enough for quest (1,1)
			Assert.True(ChainProgress.IsUnlocked(1, 1));

			Won(deaths: 0);
			var reward = Assert.IsType<QuestRewardGems>(ChainProgress.GetFromTracker(1, 0));
			Assert.Equal(0, reward.RewardedGems);
			Assert.True(Logged("could not be parsed"));

			Won(deaths: 0);
			Assert.IsType<QuestRewardNone>(ChainProgress.GetFromTracker(1, 0));
		}

		/// <summary>The tracked events of a won one-enemy quest fight, as the fight and the quest level count them.</summary>
		static void Won(int deaths)
		{
			EventTracker.Clear();
			EventTracker.Increment(EventType.EnemiesInLevel);
			EventTracker.Increment(EventType.EnemiesKilled);
			for (int i = 0; i < deaths; i++) EventTracker.Increment(EventType.CharacterDeaths);
			EventTracker.Increment(EventType.QuestCompleted);
		}
	}
}
