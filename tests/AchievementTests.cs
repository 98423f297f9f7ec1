// The achievements job: completing chapter two reports its achievement, the game menu lists it, sign-in toggles.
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
			// The script taps through the last panel of chapter two. The checks that follow show
			// that one pass signs the player in, reports progress 100 under the achievement id,
			// stores 2 as the completed chapter and ends on the chapter selection menu.
			Play("Chapter2_Scene6", "wait 1", "tap", "wait 1.5", "tap", "wait 1");
			Assert.True(Logged("[social] Player signed in"));
			Assert.True(Logged("[social] ReportProgress " + ChapterTwoCompleted + " 100"));
			Assert.Equal(2, PlayerPrefs.GetInt("CompletedChapter"));
			Assert.Equal("ChapterSelectionMenu", Application.loadedLevelName);

			// Loading the scene again by script before opening the achievements list shows that
			// the progress reported earlier survives a scene load.
			InputScript.Parse(new[] { "scene Chapter2_Scene6", "wait 1", "click AchievementsButton" }).Play();
			Assert.True(Logged("[social] achievements: " + ChapterTwoCompleted + "=100"));
		}

		[Fact]
		public void SigningOutAndInAgainActivatesOnce()
		{
			Play("Chapter2_Scene6", "wait 1");
			// The player is already signed in after the scene starts, so this first click signs
			// out. The extra SignOut call then only logs its warning.
			InputScript.Parse(new[] { "click SignInButton" }).Play();
			Assert.False(Social.localUser.authenticated);
			AchievementManager.Instance.SignOut();
			Assert.True(Logged("Trying to signing out when already signed out!"));

			InputScript.Parse(new[] { "click SignInButton" }).Play();
			Assert.Equal("Sign out", Object.FindObjectOfType<SignInButton>().Label.text);
			// The activation line is counted over the whole log, so signing in a second time must
			// not run the activation again.
			Assert.Single(Log, l => l.Contains("Google Play Games stand-in activated"));
		}
	}
}
