// The achievements job: completing chapter two reports its achievement, the game menu lists it, sign-in toggles.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Play;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class AchievementTests : GameTest
	{
		const string ChapterTwoCompleted = "CgkIr7-_nd4NEAIQCA";

		[Fact]
		public void TheLastPanelOfChapterTwoReportsItsAchievementWhichTheMenuLists()
		{
			Play("Chapter2_Scene6", "wait 1", "tap", "wait 1.5", "tap", "wait 1");
			Assert.True(Logged("[social] Player signed in"));
			Assert.True(Logged("[social] ReportProgress " + ChapterTwoCompleted + " 100"));
			Assert.Equal(2, PlayerPrefs.GetInt("CompletedChapter"));
			Assert.Equal("ChapterSelectionMenu", Application.loadedLevelName);

			InputScript.Parse(new[] { "scene Chapter2_Scene6", "wait 1", "click AchievementsButton" }).Play();
			Assert.True(Logged("[social] achievements: " + ChapterTwoCompleted + "=100"));
		}

		[Fact]
		public void SigningOutAndInAgainActivatesOnceAndSyncsTheReportedAchievements()
		{
			Play("Chapter2_Scene6", "wait 1");
			AchievementManager.Instance.ReportAchievement(Achievements.Hard_Worker);
			InputScript.Parse(new[] { "click SignInButton" }).Play();
			Assert.False(Social.localUser.authenticated);
			AchievementManager.Instance.SignOut();
			Assert.True(Logged("Trying to signing out when already signed out!"));

			InputScript.Parse(new[] { "click SignInButton" }).Play();
			Assert.Equal("Sign out", Object.FindObjectOfType<SignInButton>().Label.text);
			Assert.Single(Log, l => l.Contains("Google Play Games stand-in activated"));
			var infos = (List<AchievementManager.AchievementsInfo>)typeof(AchievementManager)
				.GetField("_achievements", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(AchievementManager.Instance);
			Assert.Equal(new[] { "CgkIr7-_nd4NEAIQAQ" }, infos.Where(a => a.Completed).Select(a => a.AchievementID));
		}
	}
}
