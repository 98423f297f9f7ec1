// The tutorials job: a comic panel's tutorial event opens "Welcome" in the tutorial box, page by page.
using Play;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class TutorialTests : GameTest
	{
		/// <summary>
		/// Box is the single TutorialBox instance that the scene registers.
		/// </summary>
		static TutorialBox Box => InstancedMonoBehaviour<TutorialBox>.Instance;
		/// <summary>
		/// Then continues the running scene instead of reloading it.
		/// </summary>
		static void Then(params string[] lines) => InputScript.Parse(lines).Play();

		[Fact]
		public void TheTutorialStepsThroughItsPagesAndTellsTheLevelWhenClosed()
		{
			// The tap on the comic fires the panel's tutorial event, and the second wait gives the
			// box time to open.
			Play("Tutorial", "wait 1", "tap", "wait 1");
			Assert.Equal("1/2", Box.PageLabel.text);
			Assert.Equal("Welcome! Tap the comic to move on.", Box.Label.text);

			Then("click TutorialBox/NextButton");
			Assert.Equal("2/2", Box.PageLabel.text);
			Assert.Equal("Tap the arrows to turn the pages of a tutorial.", Box.Label.text);

			// Next on the last page closes the box and reports TutorialFinished(Welcome) to the
			// level script.
			Then("click TutorialBox/NextButton");
			Assert.True(Logged("LevelScript received TutorialFinished(Welcome)"));
			Assert.False(Box.gameObject.activeSelf);
		}

		[Fact]
		public void AOneTimeTutorialShownBeforeDoesNotOpenAgain()
		{
			// After both pages are read, a second tap fires the same event again; it must only log
			// "shown before".
			Play("Tutorial", "wait 1", "tap", "wait 1", "click TutorialBox/NextButton", "click TutorialBox/NextButton", "wait 0.5", "tap", "wait 1");
			Assert.True(Logged("shown before"));
			Assert.False(Box.Displaying);
			Assert.False(Box.gameObject.activeSelf);
		}

		[Fact]
		public void AOneTimeTutorialShownBeforeLeavesTheChallengeGuiShown()
		{
			// Starting the fight brings up the ChallengeGUI that the final check expects to stay
			// visible.
			Play(CombatScenes.StrongWolfScene, "wait 0.5", "click StartCombat", "wait 1");   // the fight with the game menu
			Box.StartTutorialEntry("Adventure");
			Then("wait 0.5", "click TutorialBox/NextButton", "wait 0.5");   // read and closed
			// Asking again for an entry that was already read must not hide the challenge GUI.
			Box.StartTutorialEntry("Adventure");
			Then("wait 0.5");
			Assert.True(InstancedMonoBehaviour<ChallengeGUI>.Instance.gameObject.activeSelf);
		}
	}
}
