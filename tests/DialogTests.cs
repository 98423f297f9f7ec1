// The dialog job: entries with portraits and a choice, named trees that play once and then their backup.
using Play;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Play loads a scene and More adds input to the scene already playing, so the dialog state
	/// carries over between checks.
	/// </summary>
	public class DialogTests : GameTest
	{
		static void More(params string[] lines) => InputScript.Parse(lines).Play();

		[Fact]
		public void TheChoiceReachesTheLevelScriptAndANamedTreePlaysOnceThenItsBackup()
		{
			// Clicking Tlob starts his dialog, and the two Space presses bring up the choice menu.
			Play(AdventureScenes.Chapter2Scene, "wait 2", "click Room_1/Tlob", "wait 1.5", "key Space", "wait 1.5", "key Space", "wait 0.5");
			Assert.Equal("Open the door?", DialogChoiceMenu.Instance.TextLabel.text);
			// ChoiceOne's effect shows only through the log line the level script writes.
			More("click DialogChoiceMenu/ChoiceOne", "wait 1.5");
			Assert.True(Logged("Last door move"));
			Assert.StartsWith("Who is there?", DialogSystem.Instance.TextLabel.text);

			More("key Space", "wait 2", "click Room_2/Intercom", "wait 2.5");
			Assert.StartsWith("I think the door is locked.", DialogSystem.Instance.TextLabel.text);
			// Seven Space presses, each followed by 2.5 s, are expected to run through the
			// intercom's tree, after which the dialog box is hidden.
			for (int i = 0; i < 7; i++) More("key Space", "wait 2.5");
			Assert.False(DialogSystem.Instance.IsShown);
			// The named tree has already played, so a second click on the intercom is expected to
			// give its backup.
			More("click Room_2/Intercom", "wait 1.5");
			Assert.StartsWith("Nate, we need to find the key", DialogSystem.Instance.TextLabel.text);
		}

		[Fact]
		public void ClearLeftClearsTheLeftPortraitAndAnUnknownPortraitFallsBackToEmpty()
		{
			// The empty portrait's sprite, compared by reference through Assert.Same.
			var empty = DialogSpeakerPortraitDatabase.Empty.Sprite;
			Play(AdventureScenes.Chapter2Scene, "wait 2", "click Room_1/Tlob", "wait 1.5", "key Space", "wait 1");
			var dialog = DialogSystem.Instance;
			Assert.Same(empty, dialog.TalkerLeft.sprite2D);        // "Always!" cleared Nate on the left
			Assert.NotSame(empty, dialog.TalkerRight.sprite2D);    // Tlob speaks on the right
			Assert.True(dialog.SpeechMarkerRight.enabled);

			// ChoiceTwo reaches the same "Who is there?" line as ChoiceOne. Here both speech
			// markers must be off and the left portrait must still be empty.
			More("key Space", "wait 0.5", "click DialogChoiceMenu/ChoiceTwo", "wait 1.5");
			Assert.StartsWith("Who is there?", dialog.TextLabel.text);
			Assert.False(dialog.SpeechMarkerLeft.enabled);
			Assert.False(dialog.SpeechMarkerRight.enabled);
			Assert.Same(empty, dialog.TalkerLeft.sprite2D);
		}
	}
}
