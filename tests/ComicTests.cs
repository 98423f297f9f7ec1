// The comic job: reading a chapter scene by taps, the speech bubble, the choice and the move to the next scene.
using Play;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Each test gets GameTest's fresh engine and prefs folder. Play loads the named scene first,
	/// while Play2 goes on with the scene already loaded, so checks made between calls see the same
	/// objects.
	/// </summary>
	public class ComicTests : GameTest
	{
		[Fact]
		public void ReadingTheChapterGivesTheChosenTraitAndMovesOnToTheNextScene()
		{
			// The taps move through the scene's events one by one, and the waits let each bubble
			// and camera move finish. The two clicks answer the choice, Warrior first.
			Play("Chapter2_Scene3-1", "wait 1", "tap", "wait 0.3", "tap", "wait 2", "tap", "wait 1.5", "tap", "wait 0.5",
				"click Warrior", "wait 1.5", "click Pacifist", "wait 1.5", "tap");   // the faded-out Pacifist takes no tap: the camera moves on
			// Picking Warrior is expected to save it with 1 and the Pacifist it beat with 0, each
			// under its own numbered key.
			Assert.Equal("WARRIOR:1", PlayerPrefs.GetString("Nate_Trait_0"));
			Assert.Equal("PACIFIST:0", PlayerPrefs.GetString("Nate_Trait_1"));
			Assert.Equal(LevelScript_Chapter2_Scene3_1.SaveID, PlayerPrefs.GetInt("STAGE_TWO"));
			Assert.Equal("EmptyTransitionScene", Application.loadedLevelName);
		}

		[Fact]
		public void ATapWhileTheBubbleTypesShowsItWholeAndTheChoiceHoldsTheCamera()
		{
			// At 1.3 s the bubble is still typing, so its text is not yet the whole line.
			Play("Chapter2_Scene3-1", "wait 1", "tap", "wait 1.3");
			var bubble = Object.FindObjectOfType<SpeechBubbleEvent>();
			Assert.NotEqual("The crystals hum in the dark.", bubble.TextLabel.text);
			// The two frames give the tap time to take effect before the text is read.
			Play2("tap", "frames 2");
			Assert.Equal("The crystals hum in the dark.", bubble.TextLabel.text);
			Assert.True(bubble.Finished);

			Play2("tap", "wait 1.5", "tap", "wait 1.5");
			// After the choice is made and the camera has moved on, it is expected to stand at
			// Waypoint_3.
			Assert.Equal("Waypoint_3", ComicInputHandler.Instance.CurrentWaypoint.name);
		}

		[Fact]
		public void ATeleportRunsOnceAndLetsItsCollectionGo()
		{
			// Builds a scene in code: a level script, the chapter's waypoints, and a teleport in
			// the first waypoint's collection that points to the second waypoint.
			SceneKit.Register("TeleportTest", () =>
			{
				SceneKit.Add<LevelScript_Chapter2_Scene3_1>(SceneKit.Root("LevelScript"));
				var waypoints = ComicScenes.Chapter(3);
				var collection = ComicScenes.Collection(waypoints[0]);
				SceneKit.Add<TeleportComic>(SceneKit.Child(collection.gameObject, "Teleport"), t => t.ToWaypoint = waypoints[1]);
			});
			Play("TeleportTest", "wait 1", "tap");
			Assert.Equal("Waypoint_2", ComicInputHandler.Instance.CurrentWaypoint.name);
			// One tap is expected to move the camera and empty the collection, so the teleport
			// cannot run a second time.
			Assert.Empty(ComicInputHandler.Instance.EventCollection);
			// The next tap moves on from Waypoint_2 to Waypoint_3 in the normal way.
			Play2("tap", "wait 1.5");
			Assert.Equal("Waypoint_3", ComicInputHandler.Instance.CurrentWaypoint.name);
		}

		/// <summary>More input on the scene already playing.</summary>
		static void Play2(params string[] lines) => InputScript.Parse(lines).Play();
	}
}
