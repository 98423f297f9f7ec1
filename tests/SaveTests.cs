// The save job: the adventure's progress is saved and comes back on the next run; the session keeps values
// across scene loads.
using Play;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>
	/// A first run plays the adventure until it saves; SecondRun then starts a new engine on the
	/// same prefs folder and checks what the load brings back.
	/// </summary>
	public class SaveTests : GameTest
	{
		static readonly string[] PlayUntilSaved = InputFile("save.txt");

		static T Get<T>(string path) where T : Component => InputScript.Find(path).GetComponent<T>();

		/// <summary>
		/// Matches only active, not destroyed objects whose path ends in the given one. Both sides
		/// get a leading "/", so "Scrap" matches "/Room_2/Scrap" but not "/Room_2/OldScrap".
		/// </summary>
		static bool Shown(string path) => System.Linq.Enumerable.Any(EngineHost.AllGameObjects, g => g && g.activeInHierarchy && ("/" + InputScript.PathOf(g.transform)).EndsWith("/" + path));

		/// <summary>A new run on the same PlayerPrefs folder: a fresh engine that reads the saved file.</summary>
		void SecondRun()
		{
			// Inside the test class, Play names the GameTest method, so the namespace has to be
			// reached through global::.
			global::Play.Program.Start();
			// The new engine needs the log hooked again; emptying the Log leaves only the second
			// run's lines in it.
			EngineHost.Log = Log.Add;
			Log.Clear();
		}

		[Fact]
		public void TheNextRunStartsWhereTheSaveLeftTheAdventure()
		{
			Play(SaveScenes.Scene, PlayUntilSaved);
			Assert.True(Logged("Saving scene state"));

			SecondRun();
			Play(SaveScenes.Scene, "wait 3", "click Room_2/Notice", "wait 1");
			Assert.True(Logged("Loaded save state"));
			Assert.Equal("Waypoint_2", ComicInputHandler.Instance.CurrentWaypoint.name);
			Assert.True(PlayerInventory.Instance.HasQuestItem("C2_Horn"));
			Assert.False(Get<TriggerBase>("Room_1/Chest").Enabled);
			Assert.Equal(1, Get<TriggerBase>("Room_1/NPC").Stage);
			Assert.True(Get<Chapter2ExplorationCamera>("Room_2/Camera_Room_2").RoomOpen);
			Assert.False(Shown("Room_2/Scrap"));
			Assert.False(Shown("Room_1/Chest/HornModel"));
			// the tutorial seen is not shown again
			Assert.True(Logged("ending"));
			Assert.False(TutorialBox.Instance.Displaying);
		}

		[Fact]
		public void ASaveMadeOutsideAnyRoomAndWaypointStillLoadsTheRest()
		{
			Play(SaveScenes.Scene, PlayUntilSaved);
			SecondRun();
			// Both saved indices are set to -1 before the load, as a save made outside any room
			// and waypoint would store them.
			Play(SaveScenes.Scene, "pref " + SaveScenes.Scene + "-CurrentRoom -1", "pref " + SaveScenes.Scene + "-ComicWaypoint -1", "wait 3");
			Assert.True(Logged("Loaded save state"));
			Assert.False(Shown("Room_2/Scrap"));
		}

		[Fact]
		public void AScenesStateSavesAndLoadsWithoutRoomsManagerAndTutorialData()
		{
			// The scene is the saved adventure with its RoomsManager and TutorialEntryDatabase
			// roots destroyed. It is registered before each run's Play.
			void Register() => SceneKit.Register("SavedAdventureWithoutRooms", () =>
			{
				SaveScenes.BuildSavedAdventure();
				foreach (var root in new[] { "RoomsManager", "TutorialEntryDatabase" })
					Object.DestroyImmediate(System.Linq.Enumerable.First(EngineHost.AllGameObjects, g => g.name == root));
			});
			Register();
			// Script lines that mention Notice or TutorialBox are dropped.
			Play("SavedAdventureWithoutRooms", System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Where(PlayUntilSaved, l => !l.Contains("Notice") && !l.Contains("TutorialBox"))));
			Assert.True(Logged("Saving scene state"));

			SecondRun();
			Register();
			Play("SavedAdventureWithoutRooms", "wait 3");
			Assert.True(Logged("Loaded save state"));
			Assert.DoesNotContain(Log, l => l.StartsWith("[error]"));
		}

		[Fact]
		public void AnAnimationSavedPartWayResumesAtItsSavedTime()
		{
			var door = new GameObject("Door").AddComponent<Animation>();
			door.AddClip(new AnimationClip { name = "Open", length = 4f }, "Open");
			door.playAutomatically = false;
			door.Play("Open");
			// Two and a half seconds into the four-second clip, its time is stored; after Stop,
			// LoadData must put the clip back at that time.
			door["Open"].time = 2.5f;
			var saved = new SceneSaveState.AnimationData();
			saved.SetData(door);
			door.Stop();
			saved.LoadData(ref door);
			Assert.Equal(2.5f, door["Open"].time);
		}

		[Fact]
		public void ObjectsSavedForAnotherCountAreNotApplied()
		{
			Play(SaveScenes.Scene, PlayUntilSaved);
			SecondRun();
			EngineHost.LoadScene(SaveScenes.Scene);
			// One extra object makes the list one longer than the saved values, so after a single
			// step the saved state is refused and the horn stays shown.
			Object.FindObjectOfType<SavedObjectsState>().ObjectsToSave.Add(InputScript.Find("LevelScript"));
			EngineHost.Step();
			Assert.True(Logged("Saved values does not match objects ot save count"));
			Assert.True(Shown("Room_1/Chest/HornModel"));
		}

		[Fact]
		public void SceneAShowsWhatSceneBKeptInTheSession()
		{
			// Scene B runs first and scene A is loaded after it; A's component must then hold the
			// values B put in the session.
			Play("SessionManagerTestSceneB", "wait 0.5", "scene SessionManagerTestSceneA", "wait 0.5");
			var a = Object.FindObjectOfType<SessionManagerTest_A>();
			Assert.Equal(10, a.number);
			Assert.Equal("This test is from scene B", a.text);
		}
	}
}
