// Scenes of the save job: the adventure job's chapter three scene with what saves it (SceneSaveState with its
// arrays, SavedObjectsState keeping the horn in the chest, the RoomsManager that tracks the current room, a tutorial notice and a save spot
// in Room2), and the two session test scenes. The save scene has a name of its own, so the adventure job's
// scene runs as that job left it; its keys are prefixed with that name.
using System.Linq;
using UnityEngine;
using static Play.SceneKit;

namespace Play
{
	public static class SaveScenes
	{
		public const string Scene = AdventureScenes.Chapter3Scene + "_Saved";
		public const string RoomPrefix = "Ch3AdvRoom_";

		public static void Register()
		{
			SceneKit.Register(Scene, BuildSavedAdventure);
			SceneKit.Register("SessionManagerTestSceneA", () => Add<SessionManagerTest_A>(Root("SessionManagerTest_A"), a => a.number = 1));
			SceneKit.Register("SessionManagerTestSceneB", () => Add<SessionManagerTest_B>(Root("SessionManagerTest_B")));
			// the rooms' scenery, loaded by the exploration cameras when a RoomsManager is in the scene (missing art)
			foreach (var room in new[] { "01", "02" })
				EngineHost.RegisterPrefab(ResourceManager.ChapterFourResources.NightSceneResources.ROOMS_RESOURCES_PATH + RoomPrefix + room, () => new GameObject("Scenery_" + room));
		}

		/// <summary>A built object, active or not, whose path ends with the given one.</summary>
		static GameObject Built(string path) =>
			EngineHost.AllGameObjects.First(g => g && ("/" + InputScript.PathOf(g.transform)).EndsWith("/" + path));

		public static void BuildSavedAdventure()
		{
			AdventureScenes.BuildChapter3Adventure();
			var room2 = Built("Camera_Room_2").GetComponent<Chapter2ExplorationCamera>();
			var level = Built("LevelScript");

			// Room2's notice shows the adventure tutorial once; its save spot saves the level and the scene state
			var notice = AdventureScenes.Trigger(room2, "Notice", new Vector3(3, -1, 0));
			Add<TriggerActionPlayTutorial>(notice.gameObject, a => { a.TutorialID = "Adventure"; a.ShouldOnlyPlayOnce = true; });
			var saveSpot = AdventureScenes.Trigger(room2, "SaveSpot", new Vector3(-3, -1, 0));
			Add<TriggerActionSendMessage>(saveSpot.gameObject, a => { a.Target = level; a.Message = "DoSceneSave"; });
			Add<TriggerActionSendMessage>(saveSpot.gameObject, a => { a.Target = level; a.Message = "SaveState"; });

			// the horn lies in the chest until the chest is opened
			var chest = Built("Room_1/Chest");
			var horn = Child(chest, "HornModel", new Vector3(0, 0.2f, 0));
			Add<TriggerActionSetGameObjectState>(chest, a => { a.Object = horn; a.Enabled = false; });

			Add<RoomsManager>(Root("RoomsManager"), r => r.roomPrefix = RoomPrefix);
			Add<SavedObjectsState>(Root("SavedObjectsState"), s =>
			{
				s.UniqueIdentifier = "Ch3AdvSavedObjects";
				s.ObjectsToSave = new System.Collections.Generic.List<GameObject> { horn };
				s.Openables = new System.Collections.Generic.List<Openable>();
			});
			Add<SceneSaveState>(Root("SceneSaveState"), s =>
			{
				s.GameObjectsToSaveState = new[] { Built("Room_2/Scrap") };
				s.TriggerTreesToSaveState = new[] { "Door", "Chest", "NPC", "Sign", "Notice" }
					.Select(n => Built(n).GetComponent<TriggerBase>()).ToArray();
				s.AnimationsToSaveState = new Animation[0];
			});
		}
	}
}
